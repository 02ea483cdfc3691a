/*
 * Four floats packed into 16 bytes in order to match a native vector layout; op_Assign copies one
 * such vector into another by pointer through Module1.
 */
using System.Windows.Forms;
using System.Drawing;

 

 

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB, Microsoft.VisualC.MiscellaneousBits(64)]
internal struct CVector4
{
    public float x, y, z, w;
    [System.Runtime.CompilerServices.SpecialName]
    public unsafe static void op_Assign(CVector4* a, CVector4* b)
    {
        Module1.CVector4Assign(a, b);
    }
}
