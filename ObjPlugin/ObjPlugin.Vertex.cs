using System;
using System.Globalization;

namespace ObjPlugin
{
    // ObjPlugin: the v, vt and vn lines.
    public partial class ObjPlugin
    {
        private bool ReadVertexInfo(string curLine)
        {
            char[] separators = { ' ', '\t' };
            string[] vertexInfo = curLine.Split(separators, StringSplitOptions.RemoveEmptyEntries);

            if (vertexInfo[0] == "v")
            {
                float x = float.Parse(vertexInfo[1], CultureInfo.InvariantCulture);
                float y = float.Parse(vertexInfo[2], CultureInfo.InvariantCulture);
                float z = float.Parse(vertexInfo[3], CultureInfo.InvariantCulture);
                // OBJ is Y up, as GL; AddVertex takes Z up and swaps back (DoExport writes GL coordinates)
                IModelRef.AddVertex(x, -z, y, 0);
            }
            else if (vertexInfo[0] == "vt")
            {
                float u = float.Parse(vertexInfo[1], CultureInfo.InvariantCulture);
                float v = float.Parse(vertexInfo[2], CultureInfo.InvariantCulture);
                float w = vertexInfo.Length > 3 ? float.Parse(vertexInfo[3], CultureInfo.InvariantCulture) : 0.0f;
                IModelRef.AddTVertex(-1, u, v, w);
                m_VertexUVCnt += 1;
                m_bObjectHasUV = true;
            }
            else if (vertexInfo[0] == "vn")
            {
                // normals are computed by the model (ComputeNormals); the faces' normal indices are read past
                m_VertexNormalCnt += 1;
                m_bObjectHasNormal = true;
            }
            else
            {
                return false;
            }
            return true;
        }
    }
}
