using System;

namespace ObjPlugin
{
    // ObjPlugin: the v, vt and vn lines.
    public partial class ObjPlugin
    {
        private bool ReadVertexInfo(string curLine)
        {
            throw new NotImplementedException("issue 3: OBJ import");
        }
    }
}
