// Native handle and record types the Win32, GL and CRT declarations of Module1 take by pointer.
public struct HDC__ { }
public struct HGLRC__ { }
public struct HWND__ { }
public struct HBITMAP__ { }
public struct tagBITMAPINFO { }
public struct GLUquadric { }

internal struct CQuaternion
{
    public float x, y, z, w;
}

internal struct CTrackball
{
    public float size;
}

// Win32 PIXELFORMATDESCRIPTOR (40 bytes).
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
public struct PIXELFORMATDESCRIPTOR
{
    public ushort nSize, nVersion;
    public uint dwFlags;
    public byte iPixelType, cColorBits, cRedBits, cRedShift, cGreenBits, cGreenShift, cBlueBits, cBlueShift,
        cAlphaBits, cAlphaShift, cAccumBits, cAccumRedBits, cAccumGreenBits, cAccumBlueBits, cAccumAlphaBits,
        cDepthBits, cStencilBits, cAuxBuffers, iLayerType, bReserved;
    public uint dwLayerMask, dwVisibleMask, dwDamageMask;
}
