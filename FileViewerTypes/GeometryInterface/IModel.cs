/*
 * Declares the model an importer fills. It holds meshes, a shared pool of vertices and triangles
 * the meshes index into, texture vertices and materials found by name. It also holds attachment
 * points and a skeleton.
 */
using System.Collections.Generic;

namespace GeometryInterface
{
    // Model interface (C#): what an import plug-in fills.
    public interface IModel
    {
        string FullFilePath { get; set; }
        int VertexCount { get; }
        int TriangleCount { get; }
        int MeshCount { get; }
        IMesh GetMesh(string meshName);
        IMesh GetMesh(int meshIndex);
        IMesh CreateMesh();
        void AddMesh(IMesh mesh);
        float[] GetVertex(int vindex);
        void AddVertex(float x, float y, float z, int boneId);
        void AddTVertex(int index, float u, float v, float w);
        void AddTriangle(int vindexA, int vindexB, int vindexC);
        /// <summary>
        /// Links vertex i to triangle triIndex; the 3DS importer calls it for each corner before
        /// adding the triangle.
        /// </summary>
        void SetDuplicateVert(int i, int triIndex);
        IMesh SpawnSubMatMesh(IMesh mesh, string matName, List<int> meshTriIndexList, bool purgeParent);
        /// <summary>
        /// matIndex is passed by ref so the lookup can report the material's index with it.
        /// </summary>
        IMaterial GetMaterial(string matName, ref int matIndex);
        IMaterial CreateMaterial();
        void AddAttatchmentPoint(string name, float[] af9orientation, float[] af3position);
        AnimationInterface.ISkeleton CreateSkeleton();
    }
}
