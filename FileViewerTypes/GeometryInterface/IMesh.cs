using FileViewerTypes;

namespace GeometryInterface
{
    // Mesh interface (C#)
    // -------------------

    public interface IMesh
    {
        //Name property     
        string Name
        {
            get;
            set;
        }

        // own owner ?! :) hm .. works anyway
        IModel ParentModel
        {
            get;
            set;
        }

        // bone name 
        string BoneName
        {
            get;
            set;
        }

        int HittestTexID
        {
            get;
            set; 
        }

        // material :)
        IMaterial MeshMaterial
        {
            get;
            set;
        }

        // material index
        int MaterialIndex
        {
            get;
            set;
        }

        // Transform stuff
        // Translation
        Vector3 Position
        {
            get;
            set;
        }

        Vector3 WorldPosition
        {
            get;
            set;
        }

        // Rotation
        Vector3 WorldRotation
        {
            get;
            set;
        }

        // create IMaterial for the Mesh
        IMaterial CreateMaterial();

        // triangles of the mesh, as indices into the model's vertices
        int TriangleCount
        {
            get;
        }

        void AddTriangle(int triIndex, int vindexA, int vindexB, int vindexC);

        int[] GetTriangleVIndices(int triIndex);
    }

}
