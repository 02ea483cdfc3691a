using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using FileViewerTypes;
using GeometryInterface;
using AnimationInterface;
                                                                           /// <summary>
                                                                           /// !! NOTE: Because the Model Geometry is to be shared with functions using XNA behaviour!!! Y and Z coordinates
                                                                           ///          are swapped when imported to Dx lib. We must always reverse the process for display with GL. So... Y,Z
                                                                           ///          CONVENTION REVERSE WILL BE IN HERE FOR ALL FUNCTIONS TO ALLOW XNA AND GL TO COEXIST.
                                                                           /// </summary>
public partial class Model : IModel
{
    public void mygluDisk(double radius, Int32 slices)
    {
        float ang;
        float rVert;
        double radInc = 360.0 / ((float)(slices));
        float deg2Rad = 0.01745328f;

        Module1.glBegin((UInt32)Module1.PrimitiveType.GL_LINE_LOOP);
        for (ang = 0.0f; ang < 360.0f; ang += ((float)radInc))
        {
            rVert = ang * deg2Rad;
            Module1.glVertex3d(Math.Sin(rVert) * radius, Math.Cos(rVert) * radius, 0);
        }
        Module1.glEnd();
    }
    public byte[] PickColor
    {
        get { return pickColor; }
        set
        {
            if(pickColor == null)
            {
                pickColor = new byte[3];
            }
            pickColor[0] = value[0];
            pickColor[1] = value[1];
            pickColor[2] = value[2];
        }
     }

    public Vector3 PivotPoint
    {
        get { return m_PivotPoint; }
        set
        {
            // pivot point is position - world axis + offset value
            m_PivotPoint = new Vector3(
                                       m_Position.X - m_WorldPosition.X + value.X,
                                       m_Position.Y - m_WorldPosition.Y + value.Y,
                                       m_Position.Z - m_WorldPosition.Z + value.Z
                                       );
        }
    }

    public virtual AnimationInterface.ISkeleton CreateSkeleton()
    {
        m_skeleton = new Skeleton();
        return m_skeleton;
    }

    public void DrawSkeleton()
    {
        if(m_skeleton != null)
        {
            Module1.glPushMatrix();
            m_skeleton.RenderAnimated();        
            Module1.glPopMatrix();
        }
    }

    public void SetUpSkeleton()
    {
        if(m_skeleton != null)
        {
            m_skeleton.SetUpBones();
            if(LinkMeshByMeshBoneName )
                LinkMeshToBoneUsingMeshBoneName();
            if(this.LinkMeshByBoneName)
                LinkMeshToBoneUsingMeshName();

            // Attach the "SKIN" for the model
            AttachSkin();
        }
    }

    public void LinkMeshToBoneUsingMeshBoneName()
    {
        int t, i, k,j;
        Mesh m;
        Triangle tri;
        string meshBoneName = null, boneName;
        Bone b = null;
        int c = MeshList.Count;
        for (t = 0; t < c; t++)
        {
            meshBoneName = MeshList[t].BoneName;

            for (i = 0; i < m_skeleton.BoneCount; i++)
            {
                b = (Bone)m_skeleton.GetBone(i);
                boneName = b.Name;

                if (meshBoneName == boneName)
                {
                    for (j = 0; j < MeshList[t].TriangleCount; j++)
                    {
                        tri = MeshList[t].GetTriangle(j);

                        for (k = 0; k < 3; k++)
                        {
                            int vertIndex = tri.VertexIndices[k];
                            VertexList[vertIndex].boneIndex = i;
                        }
                    }
                }
            }
        }
    }


    // This Method, looks through list of available meshes, and the (name contained in bone list-of the model)
    // this updates the vertices in every mesh with the bone index of the (corresponding name in the bonelist)
    public void LinkMeshToBoneUsingMeshName()
    {
        int t, entIndex, k, j;
        Bone b;
        Mesh m;
        Triangle tri;
        string meshName = null, boneName = null;
        int c = MeshList.Count;
        for (t = 0; t < c; t++)
        {
            meshName = MeshList[t].Name;       // mesh name
            for (entIndex = 0; entIndex < m_skeleton.BoneCount; entIndex++)
            {
                b = (Bone)m_skeleton.GetBone(entIndex);
                boneName = b.Name;          // bone name

                if (boneName == meshName)
                {
                    b.m_relative = MeshList[t].LocalPosMat;
                    for (j = 0; j < MeshList[t].TriangleCount; j++)
                    {
                        tri = MeshList[t].GetTriangle(j);
                        for (k = 0; k < 3; k++)
                        {
                            int vertIndex = tri.VertexIndices[k];
                            VertexList[vertIndex].boneIndex = entIndex;
                        }
                    }
                }
            }
        }
    }

    public void AdvanceAnimationGL(float deltaTime)
    {
        float aniPlayTime = 0.0f;

        // we need to print out the world matrix too
        if (m_skeleton != null)
        {
            aniPlayTime = m_skeleton.AnimationTime;
            cGLAnim += deltaTime;
            if (cGLAnim > aniPlayTime)
            {
                cGLAnim = 0.0f;
            }
            m_skeleton.AdvanceTo(cGLAnim);
            m_skeleton.RenderAnimated();
            DrawAnimation();            // draw the demo bone
        }
    }

    public void RenderAnimationFrame(int frameIndex)
    {
        if (cGLframeIndex == frameIndex) return;
        cGLframeIndex = frameIndex;
        m_skeleton.AdvanceToFrame(frameIndex);
        UpdateAnimationSkin();
    }

    public virtual Boolean LinkMeshByMeshBoneName
    {
        get { return bLinkMeshBoneNamesToSkeleton; }
        set { bLinkMeshBoneNamesToSkeleton = value; }
    }
    public virtual Boolean LinkMeshByBoneName
    {
        get { return bLinkMeshNameToSkeleton; }
        set { bLinkMeshNameToSkeleton = value; }
    }

    public void AttachGadget(AxisIconAssembly.AxisTripod gadget)
    {
        m_TransformGadgetRef = gadget;
    }

    public void DrawTranformGadget()
    {
        if(m_TransformGadgetRef != null)
        {
            Module1.glPushMatrix();
            if( (Module1.m_GLDrawMode & Module1.GLModelTypes.GLM_Skeleton) == 0 )                                        // Skeletons matrix system is too complicated. don't attempt to draw gadget along side animated model.. yet..
            {
                Module1.glTranslatef(m_Position.X + m_WorldPosition.X, m_Position.Y + m_WorldPosition.Y, m_Position.Z + m_WorldPosition.Z);
                m_TransformGadgetRef.Draw(Vector3.Zero(), false, -1);
            }
            Module1.glPopMatrix();
        }
    }

    public void CreateMeshBuffersGL([MarshalAs(UnmanagedType.U1)] bool bGLVBOSupported)
    {
        GLVBOSupport = bGLVBOSupported;                                 // is GL vbo buffers supported?
        int c = MeshList.Count;
        for (int i = 0; i < c; i++)
        {
            MeshList[i].BuildMeshGLBuffers();
        }
    }

    public void ReleaseGLResources()
    {
        Mesh m;
        int c = MeshList.Count;
        for (int i = 0; i < c; i++)
        {
            m = MeshList[i];
            DisposeMesh(m);
        }
    }

    public virtual void AddAttatchmentPoint(string name, float[] af9orientation, float[] af3position)
    {
        if(AttatchmentCollection == null)
        {
            AttatchmentCollection = new Attachments();
        }
        AttatchmentCollection.AddAtchPt(name, af9orientation, af3position);
    }

    public Triangle GetTriangle(int triIndex)
    {
        Triangle result = TriangleList[triIndex];
        return result;
    }

    /// <summary>
    /// Rotates the model around the given pivot point by the world rotation.
    /// </summary>
    /// <param name="pivotPoint">Pivot point of model</param>
    public void Rotate(Vector3 pivotPoint)
    {
        // same as script from reading pivot points in scene
        Module1.glTranslatef(pivotPoint.X, pivotPoint.Y, pivotPoint.Z);

        // Rotate around the pivot point.
        Module1.glRotatef(m_WorldRotation.X, 1, 0, 0);
        Module1.glRotatef(m_WorldRotation.Y, 0, 1, 0);
        Module1.glRotatef(m_WorldRotation.Z, 0, 0, 1);

        Module1.glTranslatef(-(pivotPoint.X), -(pivotPoint.Y), -(pivotPoint.Z));
    }

    public void Rotate(CMQuaternion qrot)
    {
        m_RotationQuat.x = qrot.x;
        m_RotationQuat.y = qrot.y;
        m_RotationQuat.z = qrot.z;
        m_RotationQuat.w = qrot.w;
    }
    
    
    public Model()
    {
        m_RotationQuat = new CMQuaternion();
        Color c = FileViewer.Global.colorCollection.GetRandomColor();
        pickColor = new byte[3];
        pickColor[0] = c.R;
        pickColor[1] = c.G;
        pickColor[2] = c.B;

        m_Selected = false;         // Object selection status
        m_TransformGadgetRef = null;
        VertexList = new List<Vertex>();
        UVWTexList = new List<Vector3>();
        TriangleList = new List<Triangle>();
        MeshList = new List<Mesh>();
        MaterialList = new List<Material>();

        boundingBox = new float[6];

        m_Position = new Vector3(0.0f, 0.0f, 0.0f);
        m_PivotPoint = new Vector3(0.0f, 0.0f, 0.0f);
        m_WorldPosition = new Vector3(0.0f, 0.0f, 0.0f);
        m_WorldRotation = new Vector3(0.0f, 0.0f, 0.0f);
        m_radius = 0.0f;
        m_RotationQuat.Init(0.0f, 0.0f, 0.0f);
        LinkMeshByMeshBoneName = false;
        LinkMeshByBoneName = false;
        GLVBOSupport = false;
    }

    // by Name
    public virtual GeometryInterface.IMesh GetMesh(string meshName)
    {
        int c = MeshList.Count;
        int k;
        for (int i = 0; i < c; i++)
        {
            if (MeshList[i].Name.Equals(meshName))
            {
                return MeshList[i];
            }
            else
            {
                k = MeshList[i].MatMeshCount;
                for (int j = 0; j < k; j++)
                {
                    if (MeshList[i].m_MaterialMeshList[j].Name.Equals(meshName))
                    {
                        return MeshList[i].m_MaterialMeshList[j];
                    }
                }
            }
        }
        return null;
    }
    // by Index
    public virtual GeometryInterface.IMesh GetMesh(Int32 meshIndex)
    {
        GeometryInterface.IMesh retVal = MeshList[meshIndex];
        return retVal;
    }

    // im creating an entire sub mesh object ( a subset of mesh with no ownership of verts and triangle information
    // but a material link), the purpose to allow us to go through a mesh setting each material mesh group in turn
    // without having to purge back out to the glmodel (this is important because it allows teams to dynamically change the materials in a model
    // enabling snazzy transformations). material pass means duplication of vert data is overkill as only the tri's are different.
    public virtual GeometryInterface.IMesh SpawnSubMesh(GeometryInterface.IMesh mesh, string matName,
                                                        List<int> meshTriIndexList, [MarshalAs(UnmanagedType.U1)] bool purgeParent)
    {
        Mesh tarMesh = null;
        Mesh extractMesh = null;
        MaterialMesh patchMesh = null;
        Triangle tri = null;
        List<Int32> triINdices = null;

        tarMesh = new Mesh(this);
        extractMesh = ((Mesh)mesh);
        extractMesh.Purge = purgeParent;
        patchMesh = null;
        if (!purgeParent)
        {
            patchMesh = new MaterialMesh(extractMesh);
            extractMesh.AddMaterialMesh(patchMesh);

            patchMesh.Name = matName;
            int matIndex = -1;
            GetMaterial(matName, ref matIndex);
            patchMesh.MaterialIndex = matIndex;
        }
        for (int i = 0; i < meshTriIndexList.Count; i++)
        {
            tri = extractMesh.GetTriangle(meshTriIndexList[i]);
            triINdices = new List<int>(3);
            for (int j = 0; j < 3; j++)
            {
                triINdices.Add(tri.VertexIndices[j]);
            }
            tarMesh.AddTriangle(i, triINdices[0], triINdices[1], triINdices[2]);

            ReplaceVertTriIndex(triINdices[0], meshTriIndexList[i], i);
            ReplaceVertTriIndex(triINdices[1], meshTriIndexList[i], i);
            ReplaceVertTriIndex(triINdices[2], meshTriIndexList[i], i);
            if (!purgeParent && patchMesh != null)
            {
                patchMesh.AddTriangle(i, triINdices[0], triINdices[1], triINdices[2]);
            }
        }
        return tarMesh;
    }
    public virtual GeometryInterface.IMesh SpawnSubMatMesh(GeometryInterface.IMesh mesh, string matName,
                                                       List<int> meshTriIndexList, [MarshalAs(UnmanagedType.U1)] bool purgeParent)
    {
        Mesh extractMesh = null;
        MaterialMesh patchMesh = null;
        Triangle tri = null;
        List<Int32> triINdices = null;

        extractMesh = ((Mesh)mesh);
        patchMesh = new MaterialMesh(extractMesh);
        extractMesh.AddMaterialMesh(patchMesh);

        patchMesh.Name = matName;
        int matIndex = -1;
        GetMaterial(matName, ref matIndex);
        patchMesh.MaterialIndex = matIndex;
        for (int i = 0; i < meshTriIndexList.Count; i++)
        {
            tri = extractMesh.GetTriangle(meshTriIndexList[i]);
            triINdices = new List<int>(3);
            for (int j = 0; j < 3; j++)
            {
                triINdices.Add(tri.VertexIndices[j]);
            }
            patchMesh.AddTriangle(i, triINdices[0], triINdices[1], triINdices[2]);
        }
        return patchMesh;
    }

    public virtual GeometryInterface.IMesh CreateMesh()
    {
        // This method must always be overriden so as to produce the correct 
        // type of mesh for this model. This can then be extended so as
        // to assist transfer and storage indipendant from the language in use.
        // That is C++, C-sharp and any bad implementations we wish to resort to.
        GeometryInterface.IMesh retVal = new Mesh(this);
        return retVal;
    }

    public virtual void DisposeMesh(GeometryInterface.IMesh mesh)
    {
        ((Mesh)mesh).ReleaseResources();
        mesh = null;
    }

    public virtual unsafe float[] GetVertex(int vindex)
    {
        float[] result = null;
        float* p = VertexList[vindex].PosXYZ;
        result = new float[3];
        result[0] = *p;
        result[1] = *(p + 1);
        result[2] = *(p + 2);
        return result;
    }

    public float[] BoundingBox
    {
        get
        {
            float[] result;
            if (boundingBox == null)
            {
                result = null;
            }
            else
            {
                result = boundingBox;
            }
            return result;
        }

        set
        {
            if (boundingBox == null)
            {
                boundingBox = new float[6];
            }
            boundingBox[0] = value[0];
            boundingBox[1] = value[1];
            boundingBox[2] = value[2];
            boundingBox[3] = value[3];
            boundingBox[4] = value[4];
            boundingBox[5] = value[5];
        }
    }

    public void RemoveTextures()
    {
        Material m;
        int c = MeshList.Count;
        for (int i = 0; i < c; i++)
        {
            m = (Material)MeshList[i].MeshMaterial;

            if (m != null)
            {
                m.DeleteTextures();
            }
        }
    }

    public void ReleaseRetainedResources()
    {
        ReleaseGLResources();
        RemoveTextures();
    }

    public void ApplyBaseWorldTransformation()
    {
        // Apply Base World Offsets.

        ApplyBaseWorldTranslation();
        ApplyBaseWorldRotation();
    }

    public void SelfRotate()
    {
        // same as script from reading pivot points in scene
        Module1.glTranslatef(m_Position.X, m_Position.Y, m_Position.Z);
        // Rotate around the pivot point.
        Module1.glRotatef(m_WorldRotation.X, 1, 0, 0);
        Module1.glRotatef(m_WorldRotation.Y, 0, 1, 0);
        Module1.glRotatef(m_WorldRotation.Z, 0, 0, 1);
        Module1.glTranslatef(-(m_Position.X), -(m_Position.Y), -(m_Position.Z));
    }
    public void ApplyBaseWorldRotation()
    {
        SelfRotateQuat();
    }
    public void ApplyBaseWorldTranslation()
    {
        if ((Module1.m_GLDrawMode & Module1.GLModelTypes.GLM_Skeleton) == 0)
        {       
            Module1.glTranslatef(m_WorldPosition.X,m_WorldPosition.Y, m_WorldPosition.Z);
        }           // Dont affect skeleton.. FOR NOW!!
    }

    public void SetToMeshWireColor(Mesh exceptThisMesh)
    {
        Mesh m;
        int c = MeshList.Count;
        for (int i = 0; i < c; i++)
        {
            m = MeshList[i];
            if (m != exceptThisMesh)
            {
                m.ResetToWireMeshColor();
                m.Selected = false;
            }
        }
    }

    public void SetToModelWireColor()
    {
        Mesh m;
        int c = MeshList.Count;
        for (int i = 0; i < c; i++)
        {
            m = MeshList[i];
            m.ResetToWireModelColor();
            m.Selected = true;
        }
    }

    public Boolean Selected
    {
        [param: MarshalAs(UnmanagedType.U1)]
        set
        {
            Mesh m;
            m_Selected = value;
            int c = MeshList.Count;
            for (int i = 0; i < c; i++)
            {
                m = MeshList[i];
                m.Selected = value;
            }
        }
        get { return m_Selected; }
    }

    public Boolean GLVBOSupport
    {
        get { return m_bGLVBOSupported; }
        set { m_bGLVBOSupported = value; }
    }

    public Vector3 Position
    {
        get { return m_Position; }
        set { m_Position = value; }
    }

    public Vector3 WorldPosition
    {
        get { return m_WorldPosition; }
        set { m_WorldPosition = value; }
    }

    public Vector3 WorldRotation
    {
        get { return m_WorldRotation; }
        set { m_WorldRotation = value; }
    }

    public float BoundingSphereRadius
    {
        get { return m_radius; }
        set { m_radius = value; }
    }

    public virtual String FullFilePath
    {
        get { return _filePath; }
        set
        {
            System.IO.FileInfo fi = null;
            _filePath = value;
            fi = new System.IO.FileInfo(value);
            this.Name = fi.Name;
        }
    }
    public virtual String Name
    {
        get { return _name; }
        set { _name = value; }
    }
    public virtual String FileName
    {
        get
        {
            System.IO.FileInfo fi = null;
            fi = new System.IO.FileInfo(_filePath);
            String s = fi.Name;
            return s;
        }
    }

    public virtual Int32 VertexCount
    {
        get 
        { 
            return VertexList.Count;
        }
    }

    public virtual Int32 TriangleCount
    {
        get
        {
            return TriangleList.Count;
        }
    }

    public virtual Int32 MeshCount
    {
        get 
        {
            return MeshList.Count;
        }
    }

    public virtual void AddVertex(float x, float y, float z, Int32 boneId)
    {
        Vertex v = null;
        v = new Vertex(x, z, -y);             // swap y for z, and invert.
        v.boneIndex = boneId;                 // attach bone Id to vertex
        VertexList.Add(v);
    }

    public virtual void AddVertex(Int32 index, float x, float y, float z)
    {
        Vertex v = null;
        v = new Vertex(x, z, -y);           // swap y for z, and invert.
        if (index >= 0)
        {
            VertexList.Insert(index, v);
        }
        else
        {
            VertexList.Add(v);
        }
    }

    public virtual void SetVertexBoneID(Int32 a, Int32 b)
    {
    }

    public virtual void SetDuplicateVert(Int32 i, Int32 triIndex)
    {
        // a duplicate (repeated reused vert) in a different context. e.g. i already has triindices
        // it has existed in atleast 1 other element,  so lets just inc and add this triangle to the vertices list.
        VertexList[i].m_incident++;
        VertexList[i].triIndices.Add(triIndex);
    }

    public virtual void AddTVertex(Int32 index, float u, float v, float w)
    {
        Vector3 uvw = null;
        uvw = new Vector3(u, v, w);
        if (index >= 0)
        {
            UVWTexList.Insert(index, uvw);
        }
        else
        {
            UVWTexList.Add(uvw);
        }
    }

    public virtual void AddTriangle(Int32 vindexA, Int32 vindexB, Int32 vindexC)
    {
        TriangleList.Add(new Triangle(vindexA, vindexB, vindexC));
    }

    public virtual void AddMesh(GeometryInterface.IMesh mesh)
    {
        MeshList.Add((Mesh)mesh);
    }

    public virtual IModel Spawn()
    {
        // This method must always be overriden so as to produce the correct 
        // type of mesh for this model. This can then be extended so as
        // to assist transfer and storage indipendant from the language in use.
        // That is C++, C-sharp and any bad implementations we wish to resort to.
        GeometryInterface.IModel retVal = new Model();
        return retVal;
    }

    public void ReplaceVertTriIndex(Int32 i, Int32 oldTriIndex, Int32 newTriIndex)
    {
        if (i < VertexList.Count)
        {
            if (VertexList[i].triIndices.Contains(oldTriIndex))
            {
                int vi = VertexList[i].triIndices.IndexOf(oldTriIndex);
                VertexList[i].triIndices[vi] = newTriIndex;
            }
            else
            {
                // not listed for this vertex, so add it as a duplicate
                SetDuplicateVert(i, newTriIndex);
            }
        }
    }

    public void ComputeNormals()
    {
        // this is a very rough approximation (always has been fine)
        // computes a 'face normal' (Not a VERTEX normal), ie a normal
        // for each triangle (thats not written into the vertex info which can be used for lighting)
        // e.e. if you plot the trianglelist out you will see the normal indicating 
        // the rotation of one triangle rendering by one light source.
        List<Vector3> a = null;
        Vector3 t;
        Int32 i, j, v1index, k, index, edgeIndex;
        Vector3 normal;
        Vector3 vResult;
        Vector3 edge_2;
        Triangle tri = null;
        Vector3 wn;
        Vector3 hold;
        List<String> uniqueMatNameList = null;

        // this simply gets the side effect normal.. which is sorta real but a bit arbitary.
        a = new List<Vector3>(3);
        for (i = 0; i < TriangleList.Count; i++)
        {
            tri = TriangleList[i];                               // save some space add here we only need the earlier data
            // assume they are CCW, no reason not to, 
            // additionally even if not, CCW should nonetheless establish a repeatable normal.
            for (k = 0; k < 3; k++)                       // we need to re-order the vertcies, so e.g. make CCW
            {
                v1index = tri.VertexIndices[k];
                if (v1index > VertexList.Count - 1 || v1index < 0 )
                {
                    System.Windows.Forms.MessageBox.Show("\n "+ "v1index: " + v1index + "\n VertexList->Count: " + VertexList.Count, 
                                                         "Model::ComputeNormals Error MESSAGE", 
                                                         System.Windows.Forms.MessageBoxButtons.OK, 
                                                         System.Windows.Forms.MessageBoxIcon.Hand);
                    a.Add(VertexList[0].position);
                }
                else
                {
                    a.Add(VertexList[v1index].position);
                }
            }
            vResult = a[0] - a[2];
            edge_2 = a[2] - a[1];
            normal = Vector3.Cross(vResult, edge_2);
            normal = Vector3.Normalize(normal);
            // instruct the triangle normal to store the (side-effect) normal as its own..
            // within the face normal function.
            TriangleList[i].Normal = normal;
            a.Clear();
        }
        // now take that information and attach the 'best guess normal' to the unique normals
        // which normally require resource allocation.
        wn = new Vector3(0.0f, 0.0f, 0.0f);
        hold = wn;
        Int32 count = 0;
        uniqueMatNameList = new List<String>();
        int c = TriangleList.Count;

        for (i = 0; i < c; i++)          // for each unique normal mat/verts
        {
            tri = TriangleList[i];
            for (j = 0; j < 3; j++)
            {
                index = tri.VertexIndices[j];
                for (k = 0; k < VertexList[index].triIndices.Count; k++)
                {
                    edgeIndex = VertexList[index].triIndices[k];
                    if (edgeIndex >= TriangleCount || edgeIndex < 0)
                    {
                        // this is a duplicated fail safe vert. will crash if not exited.
                    }
                    else
                    {
                        wn = wn + TriangleList[edgeIndex].Normal;
                        count++;
                    }
                }
                t = Vector3.DivideVectorByScaler(wn, -count);
                t = Vector3.Normalize(t);
                VertexList[index].normal = t;
                wn = hold;
                count = 0;
            }
        }

    }

    public void CalcBoundingVolumes()
    {
        CalcBoundingBox();                          // lower level data ONLY alter - THIS SHOULD BE USED!
        CalcBoundingSphere();                  // 1 calcGeomCentre, 2 cal bound Sphere Radius using that
        CalcLargestBoundingBox();                   // Can't do this with the sphere as starting point
    }
    public void CalcBoundingBox()
    {
        Vector3 v3c, v3b, v3a;
        float maxz, minz, maxy, miny, maxx, minx;
        float bMaxZ, bMinZ, bMaxY, bMinY, bMaxX, bMinX;
        Int32 j, i, aNd, bNd, cNd;
        Triangle tri = null;
        Mesh mesh = null;
        float maxi = 1000000.0f, mini = -1000000;

        bMaxX = mini; bMinX = maxi;
        bMaxZ = mini; bMinZ = maxi;
        bMaxY = mini; bMinY = maxi;
        int c = MeshList.Count;
        for (j = 0; j < c; j++)
        {
            mesh = MeshList[j];
            mesh.CalcBoundingBox();
            int tCount = mesh.TriangleCount;
            for (i = 0; i < tCount; i++)
            {
                tri = mesh.GetTriangle(i);
                aNd = tri.VertexIndices[0];
                bNd = tri.VertexIndices[1];
                cNd = tri.VertexIndices[2];
                v3c = VertexList[aNd].position;
                v3b = VertexList[bNd].position;
                v3a = VertexList[cNd].position;

                minx = 100000.0f;
                maxx = -100000.0f;
                minx = Math.Min(v3c.X, v3b.X);								        // Finds The Minimum X Value For The Triangle
                minx = Math.Min(minx, v3a.X);									    // Finds The Minimum X Value For The Triangle
                bMinX = Math.Min(minx, bMinX);										// Replace Min X With Triangle's Min X Value If It Is Less

                maxx = Math.Max(v3c.X, v3b.X);									    // Finds The Maximum X Value For The Triangle		
                maxx = Math.Max(maxx, v3a.X);									    // Finds The Maximum X Value For The Triangle
                bMaxX = Math.Max(maxx, bMaxX);										// Replace Max X With Triangle's Max X Value If It Is Greater

                miny = 100000.0f;
                maxy = -100000.0f;
                miny = Math.Min(v3c.Y, v3b.Y);									    // Finds The Minimum Y Value For The Triangle
                miny = Math.Min(miny, v3a.Y);									    // Finds The Minimum Y Value For The Triangle
                bMinY = Math.Min(miny, bMinY);										// Replace Min Y With Triangle's Min Y Value If It Is Less

                maxy = Math.Max(v3c.Y, v3b.Y);									    // Finds The Maximum Y Value For The Triangle	
                maxy = Math.Max(maxy, v3a.Y);									    // Finds The Maximum Y Value For The Triangle
                bMaxY = Math.Max(maxy, bMaxY);										// Replace Max Y With Triangle's Max Y Value If It Is Greater

                minz = 100000.0f;
                maxz = -100000.0f;
                minz = Math.Min(-v3c.Z, -v3b.Z);								    // Finds The Minimum Z Value For The Triangle
                minz = Math.Min(minz, -v3a.Z);									    // Finds The Minimum Z Value For The Triangle
                bMinZ = Math.Min(minz, bMinZ);										// Replace Min Z With Triangle's Min Z Value If It Is Less

                maxz = Math.Max(-v3c.Z, -v3b.Z);									// Finds The Maximum Z Value For The Triangle		
                maxz = Math.Max(maxz, -v3a.Z);								        // Finds The Maximum Z Value For The Triangle
                bMaxZ = Math.Max(maxz, bMaxZ);										// Replace Max Z With Triangle's Max Z Value If It Is Greater
            }
        }
        boundingBox[0] = bMinX;			// minX
        boundingBox[1] = bMaxX;			// maxX

        boundingBox[2] = bMinY;			// minY
        boundingBox[3] = bMaxY;			// maxY

        boundingBox[4] = bMinZ;			// minZ 
        boundingBox[5] = bMaxZ;			// maxZ
    }

    // calculate Geometus Centre, put into 'position' - axis of model, eg origin
    // for GL use Boundingbox min's and max's
    // for DX calculate as avg of bounding box.. as the x,y and z coords of the origin.
    public void CalcGeomCentre()
    {
        m_Position.X = (float)(boundingBox[0] + ((boundingBox[1] - boundingBox[0]) / 2.0));
        m_Position.Y = (float)(boundingBox[2] + ((boundingBox[3] - boundingBox[2]) / 2.0));
        m_Position.Z = (float)(-(boundingBox[4] + ((boundingBox[5] - boundingBox[4]) / 2.0)));
    }

    // method to calculate bounding sphere radius, usage..
    // first get the GeomCentreOfModel
    // then we calculate the bounding sphere radius
    public void CalcBoundingSphere()
    {
        Vector3 v = null;

        CalcGeomCentre();
        v = new Vector3(boundingBox[1] - m_Position.X, boundingBox[3] - m_Position.Y, -boundingBox[4] - m_Position.Z);
        m_radius = (float)(v.Magnitude());
    }

    public unsafe void DrawBoundingSphere()
    {
        int slices;
        Vertex v1 = null;
        Module1.glDisable((UInt32)Module1.EnableCap.GL_TEXTURE_2D);
        Module1.glDisable((UInt32)Module1.EnableCap.GL_LIGHTING);
        slices = 100;
        v1 = new Vertex(m_Position.X, m_Position.Y, m_Position.Z);
        Module1.glPushMatrix();
        Module1.glPointSize(10.0f);
        Module1.glColor3f(0.0f, 1.0f, 0.0f);        // point color.
        Module1.glBegin((UInt32)Module1.PrimitiveType.GL_POINTS);
        Module1.glVertex3fv(v1.PosXYZ);
        Module1.glEnd();
        Module1.glTranslatef(m_Position.X, m_Position.Y, m_Position.Z);

        GLUquadric* quadric = Module1.gluNewQuadric();
        Module1.gluQuadricDrawStyle(quadric, (UInt32)Module1.GLUquadricFlags.GLU_SILHOUETTE);

        mygluDisk(m_radius, slices);
        Module1.glPushMatrix();
        Module1.glColor3f(0.0f, 0.0f, 1.0f);
        Module1.glRotatef(90, 1.0f, 0.0f, 0.0f);
        mygluDisk(m_radius, slices);
        Module1.glPopMatrix();

        Module1.glPushMatrix();
        Module1.glColor3f(1.0f, 0.0f, 0.0f);
        Module1.glRotatef(90, 0.0f, 1.0f, 0.0f);
        mygluDisk(m_radius, slices);
        Module1.glPopMatrix();

        Module1.glPopMatrix();
        Module1.gluDeleteQuadric(quadric);
        Module1.glEnable((UInt32)Module1.EnableCap.GL_TEXTURE_2D);
        Module1.glEnable((UInt32)Module1.EnableCap.GL_LIGHTING);
    }

    // method to calculate largest bb let us use then in dx
    // not used in gl, because of the model info in gl is held using different rules.
    public void CalcLargestBoundingBox()
    {
        float l;
        float d1, d2, d3;                    // distance
        d1 = Math.Abs(boundingBox[1] - boundingBox[0]);
        d2 = Math.Abs(boundingBox[3] - boundingBox[2]);
        d3 = Math.Abs(boundingBox[5] - boundingBox[4]);

        // the largest bounding box, should be based upon the center of the geometry as its base/origin
        l = d1;
        l = Math.Max(d1, d2);
        l = Math.Max(l, d3);

        boundingBox[0] = ((float)(m_Position.X - (l * 0.5)));
        boundingBox[1] = ((float)(m_Position.X + (l * 0.5)));

        boundingBox[2] = ((float)(m_Position.Y - (l * 0.5)));
        boundingBox[3] = ((float)(m_Position.Y + (l * 0.5)));

        boundingBox[4] = ((float)(-m_Position.Z - (l * 0.5)));   // Z held negated, as CalcBoundingBox holds it
        boundingBox[5] = ((float)(-m_Position.Z + (l * 0.5)));
    }

    public void AttachedMeshMaterialstest()
    {
        int c = MeshCount;
        for (int j = 0; j < c; j++)
        {
            Mesh mesh = (Mesh)GetMesh(j);
            String meshName = mesh.Name;

            System.Windows.Forms.MessageBox.Show("\n " + 
                                                 "Mesh: "+meshName + "\n "+
                                                 "mesh->MaterialIndex: " + mesh.MaterialIndex,
                                                 "Model::MatTEST MESSAGE", 
                                                 System.Windows.Forms.MessageBoxButtons.OK,
                                                 System.Windows.Forms.MessageBoxIcon.Hand);
        }
    }

    // For each Mesh, Get Material, and attach it.
    public virtual void AttachMeshMaterials()
    {
        int j;
        Mesh mesh = null;
        int matIndexOut;
        Material mat = null;
        String meshName = null;

        int c = MeshCount;
        for (int i = 0; i < c; i++)
        {
            mesh = (Mesh)GetMesh(i);                                    // mesh;
            meshName = mesh.Name;
            // no material // default solid color 
            int m = GetNumMaterials();
            for (j = 0; j < m; j++)
            {
                matIndexOut = -1;
                mat = (Material)GetMaterial(meshName, ref matIndexOut);
                if (mat != null)
                {
                    mesh.MaterialIndex = matIndexOut;
                    System.Windows.Forms.MessageBox.Show("\n " + 
                                                         "Mesh: " + meshName + "\n " +
                                                         "Has Material: " + mat.Name + " \n "+
                                                         "matIndexOut: " + matIndexOut + "\n "+
                                                         "mesh->MaterialIndex: " + mesh.MaterialIndex, 
                                                         "Model::AttachMeshMaterials MESSAGE",
                                                         System.Windows.Forms.MessageBoxButtons.OK,
                                                         System.Windows.Forms.MessageBoxIcon.Hand);
                }
            }
        }
    }

    public virtual GeometryInterface.IMaterial CreateMaterial()
    {
        // This method must always be overriden so as to produce the correct 
        // type of material for this model. This can then be extended so as
        // to assist transfer and storage indipendant from the language in use.
        Material mat = null;
        mat = new Material();
        MaterialList.Add(mat);
        m_MaterialServices.Add(mat);
        return mat;
    }

    public virtual void AddMaterial(GeometryInterface.IMaterial aMat)
    {
        MaterialList.Add((Material)aMat);
        m_MaterialServices.Add((Material)aMat);
    }

    /// <summary>
    ///  A model must be able to return material on request
    ///  it is necessary when a mesh from a model ask for a material
    ///  reference is attached.
    /// </summary>
    public virtual GeometryInterface.IMaterial GetMaterialByIndex(int matIndex)
    {
        return m_MaterialServices.GetMaterialByIndex(matIndex);
    }

    public virtual GeometryInterface.IMaterial GetMaterial(String matName, ref int matIndex)
    {
        return m_MaterialServices.GetMaterial(matName, ref matIndex);
    }
    public virtual int GetNumMaterials()
    {
        int c = MaterialList.Count;
        return c;
    }

    public void LoadMaterials()
    {
        int j;
        Mesh m = null;

        int c = MeshList.Count;
        for (j = 0; j < c; j++)
        {
            MeshList[j].LoadMaterialTextures();
        }

        for (int i = 0; i < MeshList.Count; i++)
        {
            if (MeshList[i].Purge)
            {
                m = MeshList[i];
                MeshList.RemoveAt(i);
                MeshList.TrimExcess();
                DisposeMesh(m);                // use the methods for something to 
                i--;
            }
        }
    }

    public void DrawPickModeMeshes()
    {
        int i;
        Mesh m = null;
        Module1.glEnable((UInt32)Module1.EnableCap.GL_COLOR_MATERIAL);
        Module1.glDisable((UInt32)Module1.EnableCap.GL_LIGHTING);
        Module1.glDisable((UInt32)Module1.EnableCap.GL_DITHER);
        Module1.GLModelTypes pickMeshMode = Module1.GLModelTypes.GLM_PickModeMesh;
        int c = MeshList.Count;
        for (i = 0; i < c; i++)
        {
            m = MeshList[i];
            m.Draw((UInt32)pickMeshMode);
        }
        Module1.glDisable((UInt32)Module1.EnableCap.GL_COLOR_MATERIAL);
        Module1.glEnable((UInt32)Module1.EnableCap.GL_LIGHTING);
        Module1.glEnable((UInt32)Module1.EnableCap.GL_DITHER);
    }

    public void DrawPickModeModel()
    {
        int c = MeshList.Count;
        Module1.glDisable((UInt32)Module1.EnableCap.GL_TEXTURE_2D);
        Module1.glEnable((UInt32)Module1.EnableCap.GL_COLOR_MATERIAL);
        Module1.glDisable((UInt32)Module1.EnableCap.GL_LIGHTING);
        Module1.glDisable((UInt32)Module1.EnableCap.GL_DITHER);
        Module1.GLModelTypes pickModelMode = Module1.GLModelTypes.GLM_PickModeModel;
        for (int i = 0; i < c; i++)
        {
            Mesh m = MeshList[i];
            m.Draw((UInt32)pickModelMode);
        }
        Module1.glDisable((UInt32)Module1.EnableCap.GL_COLOR_MATERIAL);
        Module1.glEnable((UInt32)Module1.EnableCap.GL_LIGHTING);
        Module1.glEnable((UInt32)Module1.EnableCap.GL_DITHER);
        Module1.glEnable((UInt32)Module1.EnableCap.GL_TEXTURE_2D);
    }

    public void Draw(UInt32 renderMode)
    {
        System.ValueType cr = null;

        Module1.glPushMatrix();
        ApplyBaseWorldTransformation();
        m_renderMode = renderMode;
        cr = Color.White;

        if ((Module1.m_GLDrawMode & Module1.GLModelTypes.GLM_PickModeMesh) == 0)
        {
            if (!GLVBOSupport)
            {
                if ((renderMode & (UInt32)Module1.GLModelTypes.GLM_Points) != 0)
                {
                    this.DrawModelPoints();
                }

                if ((renderMode & (UInt32)Module1.GLModelTypes.GLM_BoundingBox) != 0)
                {
                    this.DrawBoundingBox(cr);
                }

                if ((renderMode & (UInt32)Module1.GLModelTypes.GLM_Skeleton) != 0)
                {
                    this.DrawSkeleton();
                }

                if ((renderMode & (UInt32)Module1.GLModelTypes.GLM_SmoothShaded) != 0)
                {
                    this.DrawSmoothAndHighlights();
                }

                if ((renderMode & (UInt32)Module1.GLModelTypes.GLM_Wireframe) != 0)
                {
                    this.DrawWireFrame();
                }
            }
            else
            {
                if ((renderMode & (UInt32)Module1.GLModelTypes.GLM_BoundingBox) != 0)
                {
                    this.DrawBoundingBox(cr);
                }

                if ((renderMode & (UInt32)Module1.GLModelTypes.GLM_Skeleton) != 0)
                {
                    this.DrawSkeleton();
                }

                if ((renderMode & (UInt32)Module1.GLModelTypes.GLM_SmoothShaded) != 0)
                {
                    this.DrawSmoothAndHighlights();
                }

                // draw retained mode triangle data
                if ((renderMode & (UInt32)Module1.GLModelTypes.GLM_GLVBOMIM) != 0)
                {
                    this.DrawWireFrame();
                }
                if ((renderMode & (UInt32)Module1.GLModelTypes.GLM_AtchPts) != 0)
                {
                    this.DrawAtchPointsGL();
                }
            }
        }
        Module1.glPopMatrix();
    }

    // modified Drawing procedure for improved performance on vertex arrays      
    public void DrawGL(UInt32 renderMode)
    {
        m_renderMode = renderMode;
        Module1.glPushMatrix();
        DrawMeshGLMode(renderMode);             // Here available for legacy (MIM) or v8.0 data (VBO)
        Module1.glPopMatrix();
    }

    public void DrawMeshGLMode(UInt32 renderMode)
    {
        int j, k;
        Mesh mesh;
        Mesh m = null;
        mesh = null;
        for (k = 0; k < MeshList.Count; k++)
        {
            m = MeshList[k];
            if (m.HasAlphaChannel == false)
            {
                m.Draw(renderMode);
            }
        }
        // ensure that those which 'may' have transparency are drawn afterwards
        for (j = 0; j < MeshList.Count; j++)
        {
            mesh = MeshList[j];
            if (mesh.HasAlphaChannel)
            {
                mesh.Draw(renderMode);
            }
        }
    }

    public void DrawRetainedMeshGLMode(UInt32 renderMode)
    {
    }

    // Render Elements Below
    private void DrawModelPoints()
    {
        DrawModelPointsGLIM();                                                  // Legacy MIM (a.k.a When I was a Boy) aka basic conceptual draw method
    }
    private void DrawWireFrame()
    {
        DrawWireFrameGLIM();                                                    // Legacy MIM(a.k.a Mode Immediate Mode) aka basic conceptual draw method
    }
    private void DrawSmoothAndHighlights()
    {
        DrawSmoothAndHighlightsGLIM();                                          // Legacy MIM(a.k.a Mode Immediate Mode) aka basic conceptual draw method
    }
    private void DrawBoundingBox(System.ValueType c)
    {
        DrawBoundingBoxGL(c);
    }

    // modification of drawmodelwireframe data & procedure for improved performance on vertex arrays   
    private unsafe void DrawWireFrameGLIM()                                     // Legacy MIM (a.k.a When I was a Boy) aka basic conceptual draw method    
    {
        int t;
        Mesh m = null;
        Triangle tri = null;
        // Save current modelview matrix.
        Module1.glPushMatrix();
        Module1.glColor3f(1.0f, 1.0f, 1.0f);
        Module1.glLineWidth(1.0f);

        int c = MeshList.Count;
        Module1.glDisable((UInt32)Module1.EnableCap.GL_LIGHTING);
        Module1.glDisable((UInt32)Module1.EnableCap.GL_TEXTURE_2D);
        Module1.glBegin((UInt32)Module1.PrimitiveType.GL_LINES);        // mode
        for (t = 0; t < c; t++)
        {
            m = MeshList[t];

            if (m.TriangleCount == 0)
            {
                continue;
            }
            int tCount = m.TriangleCount;
            for (int i = 0; i < tCount; i++)
            {
                tri = m.GetTriangle(i);
                int j1 = tri.VertexIndices[0];
                int j2 = tri.VertexIndices[1];
                int j3 = tri.VertexIndices[2];

                Module1.glVertex3fv(VertexList[j1].PosXYZ);        // 0
                Module1.glVertex3fv(VertexList[j2].PosXYZ);        // 1
                Module1.glVertex3fv(VertexList[j2].PosXYZ);        // 1
                Module1.glVertex3fv(VertexList[j3].PosXYZ);        // 2
                Module1.glVertex3fv(VertexList[j3].PosXYZ);        // 2
                Module1.glVertex3fv(VertexList[j1].PosXYZ);        // 0
            }
        }
        Module1.glEnd();

        Module1.glPopMatrix();
        Module1.glEnable((UInt32)Module1.EnableCap.GL_LIGHTING);
        Module1.glEnable((UInt32)Module1.EnableCap.GL_TEXTURE_2D);
    }
    private unsafe void DrawModelPointsGLIM()                                   // Legacy MIM (a.k.a When I was a Boy) aka basic conceptual draw method
    {
        int j, i, k;
        Mesh m = null;
        Triangle tri = null;
        Module1.glDisable((UInt32)Module1.EnableCap.GL_LIGHTING);
        Module1.glDisable((UInt32)Module1.EnableCap.GL_TEXTURE_2D);
        int c = MeshList.Count;
        Module1.glPushMatrix();
        Module1.glPointSize(3.0f);
        Module1.glBegin((UInt32)Module1.PrimitiveType.GL_POINTS);
        // draw vertices 
        for (k = 0; k < c; k++)
        {
            m = MeshList[k];
            int tCount = m.TriangleCount;
            for (i = 0; i < tCount; i++)
            {
                tri = m.GetTriangle(i);
                for (j = 0; j < 3; j++)
                {
                    int index = tri.VertexIndices[j];
                    Module1.glColor3f(0.0f, 0.0f, 1.0f);
                    Module1.glVertex3fv(VertexList[index].PosXYZ);
                }
            }
        }
        Module1.glEnd();
        Module1.glPopMatrix();
        Module1.glEnable((UInt32)Module1.EnableCap.GL_TEXTURE_2D);
        Module1.glEnable((UInt32)Module1.EnableCap.GL_LIGHTING);
    }
    private void DrawSmoothAndHighlightsGLIM()
    {
        int i, c, j;
        Mesh m;
        Mesh mesh = null;
        // Save current modelview matrix.
        Module1.glPushMatrix();
        Module1.glDisable((UInt32)Module1.EnableCap.GL_TEXTURE_2D);
        Module1.glColor4f(1.0f, 1.0f, 1.0f, 1.0f);
        Module1.glEnable((UInt32)Module1.EnableCap.GL_COLOR_MATERIAL);
        Module1.glEnable((UInt32)Module1.EnableCap.GL_LIGHTING);
        m = null;
        c = MeshList.Count;
        Module1.glPolygonMode((UInt32)Module1.PolyMode.GL_FRONT_AND_BACK, (UInt32)Module1.PolygonMode.GL_FILL);
        for (j = 0; j < c; j++)
        {
            m = MeshList[j];
            if (!m.HasAlphaChannel)
            {
                Module1.glEnable((UInt32)Module1.EnableCap.GL_LIGHTING);
                DrawMeshTexturedGLIMMode(m);
            }
        }
        // meshes which may have transparency are drawn afterwards
        for (i = 0; i < c; i++)
        {
            mesh = MeshList[i];
            if (mesh.HasAlphaChannel)
            {
                Module1.glDisable((UInt32)Module1.EnableCap.GL_LIGHTING);
                DrawMeshTexturedGLIMMode(mesh);
            }
        }
        Module1.glDisable((UInt32)Module1.EnableCap.GL_COLOR_MATERIAL);
        Module1.glDisable((UInt32)Module1.EnableCap.GL_LIGHTING);
        Module1.glPopMatrix();
    }
    private void DrawMeshTexturedGLIMMode(Mesh mesh)
    {
        Material mat = null;
        mesh.ApplyBaseWorldTransformation();
        mesh.BindGLTexture();

        if (mesh.HasAlphaChannel)
        {
            Module1.glEnable((UInt32)Module1.EnableCap.GL_BLEND);               // prepare for trans par
            Module1.glBlendFunc((UInt32)Module1.BlendEffect.GL_SRC_ALPHA, (UInt32)Module1.BlendEffect.GL_ONE_MINUS_SRC_ALPHA);
            Module1.glDepthMask(0);                                   // turn off z-buffer depth mask writing
            Module1.glCullFace((UInt32)Module1.CullFaceMode.GL_FRONT);
            Module1.glEnable((UInt32)Module1.EnableCap.GL_CULL_FACE);

            DrawMeshGLIMTriangles(mesh, false);

            Module1.glCullFace((UInt32)Module1.CullFaceMode.GL_BACK);
            DrawMeshGLIMTriangles(mesh, false);

            Module1.glDisable((UInt32)Module1.EnableCap.GL_CULL_FACE);
            Module1.glDepthMask(1);                   // OK - turn z-write back on

            mat = (Material)mesh.MeshMaterial;

            if (mat.Opacity >= 1)
            {
                DrawMeshGLIMTriangles(mesh, true);
            }

            Module1.glDisable((UInt32)Module1.EnableCap.GL_BLEND);              // Disable trans par
        }
        else
        {
            if (Module1.glIsEnabled((uint)Module1.EnableCap.GL_DEPTH_TEST) == 0)
            {
                Module1.glEnable((uint)Module1.EnableCap.GL_DEPTH_TEST);  // turn on the z buffer read for draping points
            }

            DrawMeshGLIMTriangles(mesh, false);
        }
        mesh.UnBindGLTexture();
    }

    // modified to allow material pass/'alpha' part pass.
    private unsafe void DrawMeshGLIMTriangles(Mesh m, [MarshalAs(UnmanagedType.U1)] bool bBackwards)       // Legacy MIM (a.k.a When I was a Boy) aka basic conceptual draw method
    {
        Int32 j, i, k;                  // indexes
        Triangle tri = null;
        Triangle t = null;
        Int32 triCount = 0;
        triCount = m.TriangleCount;

        Module1.glBegin((UInt32)Module1.PrimitiveType.GL_TRIANGLES);

        if (bBackwards)                                     // Reverse order of rendering.
        {
            for (i = triCount - 1; i >= 0; i--)
            {
                t = m.GetTriangle(i);
                for (k = 0; k < 3; k++)
                {
                    j = t.VertexIndices[k];
                    Module1.glNormal3fv(VertexList[j].Normal);
                    if (j >= 0 && j < UVWTexList.Count)
                    {
                        Module1.glTexCoord2f(UVWTexList[j].X, UVWTexList[j].Y);
                    }
                    Module1.glVertex3fv(VertexList[j].PosXYZ);
                }
            }
            // If not, no transparency is set, full solidity - safe to just remove these escapes if rendering is erratic - no other way to test
            // without breaking alpha/trans rendering*this* checks whether alpha channel is present, not level of transparency.
        }
        else                        // bBackwards == false
        {
            for (j = 0; j < triCount; j++)
            {
                tri = m.GetTriangle(j);
                for (k = 0; k < 3; k++)
                {
                    i = tri.VertexIndices[k];
                    Module1.glNormal3fv(VertexList[i].Normal);
                    if (i >= 0 && i < UVWTexList.Count)
                    {
                        Module1.glTexCoord2f(UVWTexList[i].X, UVWTexList[i].Y);
                    }
                    Module1.glVertex3fv(VertexList[i].PosXYZ);
                }
            }
        }
        Module1.glEnd();
    }

    private void DrawBoundingBoxGL(System.ValueType c)                              // render models bounding box
    {
        Module1.glPushMatrix();
        DrawBoxGL(c, boundingBox[0], boundingBox[1], boundingBox[2], boundingBox[3], boundingBox[4], boundingBox[5]);
        Module1.glPopMatrix();
    }
    private void DrawBoxGL(System.ValueType c, float x1, float x2, float y1, float y2, float z1, float z2)
    {
        Module1.glDisable((UInt32)Module1.EnableCap.GL_TEXTURE_2D);
        Module1.glDisable((UInt32)Module1.EnableCap.GL_LIGHTING);
        Module1.glLineWidth(1.0f);
        Module1.glColor3f(1.0f, 0.0f, 0.0f);
        Module1.glBegin((UInt32)Module1.PrimitiveType.GL_LINE_LOOP);
        Module1.glVertex3f(x1, y1, -z1);
        Module1.glVertex3f(x2, y1, -z1);
        Module1.glVertex3f(x2, y2, -z1);
        Module1.glVertex3f(x1, y2, -z1);
        Module1.glEnd();

        Module1.glBegin((UInt32)Module1.PrimitiveType.GL_LINE_LOOP);
        Module1.glVertex3f(x1, y1, -z2);
        Module1.glVertex3f(x2, y1, -z2);
        Module1.glVertex3f(x2, y2, -z2);
        Module1.glVertex3f(x1, y2, -z2);
        Module1.glEnd();

        Module1.glBegin((UInt32)Module1.PrimitiveType.GL_LINES);
        Module1.glVertex3f(x1, y1, -z1);
        Module1.glVertex3f(x1, y1, -z2);
        Module1.glVertex3f(x1, y2, -z1);
        Module1.glVertex3f(x1, y2, -z2);
        Module1.glVertex3f(x2, y1, -z1);
        Module1.glVertex3f(x2, y1, -z2);
        Module1.glVertex3f(x2, y2, -z1);
        Module1.glVertex3f(x2, y2, -z2);
        Module1.glEnd();
        Module1.glEnable((UInt32)Module1.EnableCap.GL_TEXTURE_2D);
        Module1.glEnable((UInt32)Module1.EnableCap.GL_LIGHTING);
    }

    private String _filePath;                                                       // Entire path ( including current filename) of model
    private String _name;                                                           // Name of model (filename only)
    private UInt32 m_renderMode;                                                    // Saved render mode, adds effect of (maybe not having to pass this)
    readonly CMQuaternion m_RotationQuat = null;                    // Rotation State Quaternion - trackball
    Vector3 m_Position;                                                             // Position Axis
    Vector3 m_WorldPosition;                                                        // Position wrt to World Offset
    Vector3 m_WorldRotation;                                                        // World Rotation, Wrt Local (Texturing/BoundingBox only)
    Boolean m_Selected;                                                             // Is this object selected
    private Byte[] pickColor;

    public Vector3 m_PivotPoint;
    public Skeleton m_skeleton;
    public Boolean bLinkMeshBoneNamesToSkeleton;                                    // Bind model mesh verts to bones based on bone and name in mesh.
    public Boolean bLinkMeshNameToSkeleton;                                         // Bind model mesh verts to bones based on bone and name in skeleton
    public AxisIconAssembly.AxisTripod m_TransformGadgetRef;
    public Boolean bBBoxVBufferCreated;
    public Boolean m_bGLVBOSupported;                                               // Are GL vbo buffers supported
    public Boolean bPointVBufferCreated;
    public Attachments AttatchmentCollection;                                       // Anything we wish to attach (skybox/backdrop/props etc)

    public List<FileViewerTypes.Vertex> VertexList;                                 // List of Vetex data, be it in province or triangle group
    public List<Vector3> UVWTexList;                                                // UV texture list information - if its trinagle it will be used for every vert,                                                                                        // otherwise it is for refercing triangle list and its vertices.
    public List<Mesh> MeshList;                                                     // List of all existing meshes in this given model
    public List<FileViewerTypes.Triangle> TriangleList;                             // List of all existing triangles 
    public MaterialServices m_MaterialServices = new MaterialServices();
    public List<Material> MaterialList;                                             // List of all materials in use by Mesh.
    public float[] boundingBox;                                                     // Bounding box array contains min/max extents for X,Y and Z (in that order)

    public float m_radius;                                                          // Bounding Sphere radius
    public Boolean m_brotate;                                                       // model rotation flag. left deprecated. don't use.
}
