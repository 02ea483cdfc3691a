/*
 * Represents one drawable part of a model: a list of triangles whose positions, normals and
 * texture coordinates live in the parent Model, copied into unindexed native arrays that
 * fixed-function OpenGL draws through Module1. The usual order is AddTriangle calls, then
 * CalcBoundingBox (which also places m_Position at the box centre), then BuildMeshGLBuffers, then
 * Draw once per frame, and finally Dispose or ReleaseGLResources to free the arrays. Once material
 * meshes have been added, building, texture loading and client-side drawing are passed on to each
 * of them in list order, and this mesh's own arrays are no longer drawn client-side. Many methods
 * cast m_ParentModelRef to Model and need a current GL context.
 */
using System;
using System.Collections.Generic;
using System.Text;
using FileViewerTypes;
using FileViewer;
using GeometryInterface;
using AnimationInterface;

using System.Windows.Forms;

public partial class Mesh : GeometryInterface.IMesh, System.IDisposable
{
    /// <summary>
    /// Static counter shared by every Mesh; Init turns its current value into the default name and
    /// then increments it, so the first mesh built is named Mesh0 and the next Mesh1.
    /// </summary>
    public static int nameID = 0;
	   
    public int hittestTextureID = 0;

    public string _name = null;
    public string _bonename = null;
    /// <summary>
    /// Owner of the vertex, normal and UV lists the triangles index into; the code casts it to
    /// Model, so any other IModel implementation fails those casts.
    /// </summary>
    public IModel m_ParentModelRef = null;

    /** 3D Vec3 position/translation */
    public Vector3 m_Position = null;
    /// <summary>
    /// Translation applied first in DrawGL and ApplyTransformation; Init sets it to the origin.
    /// </summary>
    public Vector3 m_WorldPosition = null;

    /** rotation data, supplied in euler angles */
    public Vector3 m_WorldRotation = null;
    /// <summary>
    /// Readonly reference, so the same quaternion object serves the mesh for its whole life and
    /// only its values change, for example through Init.
    /// </summary>
    public readonly CMQuaternion m_RotationQuat = new CMQuaternion();
	
    /// <summary>
    /// Six floats in the order minX, maxX, minY, maxY, minZ, maxZ, built by CalcBoundingBox; null
    /// until then, which DrawSelectionBox checks.
    /// </summary>
    public float[] boundingBox = null;
    /// <summary>
    /// Six floats from CalcBoundingBox: entries 0 to 2 are a quarter of the box side on x, y and z
    /// (the arm length of each corner mark), entries 3 to 5 half of it (the distance from the
    /// centre to a corner).
    /// </summary>
    public float[] selectionBox = null;
    /// <summary>
    /// Holds this mesh's materials; MaterialIndex picks the current one, with -1 meaning none.
    /// </summary>
    public MaterialServices m_MaterialServices = new MaterialServices();

    /** Holds triangle indices (pointers) to
    /  the vertex indices from the global
    /  vertex index list (of models or from the mesh) */
    private List<Triangle> TriangleList = null;
    private bool m_Selected;

    private int m_nVertIndexOffset = 0;
    private int m_nVertexCount = 0;
    private int m_version = 0;
    private int m_NeighbourID = 0;
    private int m_MaterialIndex = 0;
    /// <summary>
    /// Buffer that PickColor refills on each read.
    /// </summary>
    private byte[] pickColor;
    private Vector3 m_curWireColor;
    /// <summary>
    /// The mesh's own random colour from Init; PickColor and ResetToWireMeshColor read it.
    /// </summary>
    private Vector3 m_wireMeshColorInactive;
    /// <summary>
    /// Colour taken from the parent model's pick colour, or a second random colour when there is no
    /// parent.
    /// </summary>
    private Vector3 m_wireModelColorInactive;
    /// <summary>
    /// Colour the wireframe takes when Selected is set to false; the two Reset methods switch it
    /// between the two inactive colours.
    /// </summary>
    private Vector3 m_curWireColorInactive;

    /** list of matMeshes .. equals number and number of differnt
    materials from the Model this mesh belongs to */
    public List<MaterialMesh> m_MaterialMeshList = null;

    // VBO stuff
    uint m_renderMode = 0;
    /// <summary>
    /// Copied from the parent model in BuildMeshGLBuffersClientside and checked by
    /// BuildMeshGLBuffers to decide on server-side buffers.
    /// </summary>
    private bool m_bGLVBOSupported;
    private int m_nVBOVertexBytesAllocated = 0;
    private int m_nVBONormalsBytesAllocated = 0;
    private int m_nVBOTexCoordsBytesAllocated = 0;
    private int m_nVBOVertexIndexBytesAllocated = 0;
    uint m_nVBOVertices = 0;
    uint m_nVBONormals = 0;
    uint m_nVBOTexCoords = 0;
    uint m_nVBOIndices = 0;
    /// <summary>
    /// True once LoadGLBuffersServerSide has reported success; DrawGL and ReleaseGLResources branch
    /// on it.
    /// </summary>
    private bool m_bVBOCreated;

    /// <summary>
    /// Column-major 4x4 matrix that the LocalCoord methods write into; Init starts it as identity.
    /// </summary>
    public SMatrix LocalPosMat = null;

    /// <summary>
    /// Native arrays from malloc in BuildMeshGLBuffersClientside, owned by this mesh and freed by
    /// ReleaseGLBuffersClientside; all four are null before the build and after release.
    /// </summary>
    public unsafe float * m_VertexArray = null;

    public unsafe float * m_VNormalArray = null;

    public unsafe float * m_UVArray = null;

    /// <summary>
    /// Two-byte indices, filled with 0, 1, 2 and so on by the build.
    /// </summary>
    public unsafe ushort * m_VertexIndexArray = null;

    /// <summary>
    /// Number of vertices in the arrays, three per triangle, set by BuildMeshGLBuffersClientside
    /// and used as the count for the glDrawArrays calls on the mesh arrays.
    /// </summary>
    public int m_vertexCnt;

    public bool m_Purge;


    /// <summary>
    /// ParentModel is assigned before Init so that Init can read the model's pick colour for the
    /// inactive wire colour.
    /// </summary>
    public Mesh(IModel parent)
    {
        ParentModel = parent;
        Init();
    }

    /// <summary>
    /// Without a parent, Init picks a random model wire colour instead; ParentModel must be set
    /// before methods that cast it to Model are called.
    /// </summary>
    public Mesh()
    {
        Init();
    }


	/*################################*/
	/*#### Bounding Box calculation Methods ######*/
	/*################################*/

    public void CalcLargestBoundingBox()
    {
        // Turns the box into a cube centred on m_Position with a side equal to the longest extent,
        // so CalcGeomCenter must have run first. A box spanning x 0..4, y 0..2, z -1..1 with
        // centre (2,1,0) becomes x 0..4, y -1..3, z -2..2.
        float maxlength = 0.0f;
        float lengthX = 0.0f;
        float lengthY = 0.0f;
        float lengthZ = 0.0f;

        lengthX = Math.Abs(boundingBox[1] - boundingBox[0]);
        lengthY = Math.Abs(boundingBox[3] - boundingBox[2]);
        lengthZ = Math.Abs(boundingBox[5] - boundingBox[4]);

        maxlength = lengthX;
        maxlength = Math.Max(lengthX, lengthY);
        maxlength = Math.Max(maxlength, lengthZ);

        boundingBox[0] = (float)(m_Position.X - maxlength / 2.00f);
        boundingBox[1] = (float)(m_Position.X + maxlength / 2.00f);

        boundingBox[2] = (float)(m_Position.Y - maxlength / 2.00f);
        boundingBox[3] = (float)(m_Position.Y + maxlength / 2.00f);

        boundingBox[4] = (float)(m_Position.Z - maxlength / 2.00f);
        boundingBox[5] = (float)(m_Position.Z + maxlength / 2.00f);
    }

    public void CalcBoundingBox()
    {
        // Scans every triangle's three corners in the parent model's VertexList, tracking minima
        // and maxima with z negated, then stores them, centres m_Position, squares the box and
        // derives selectionBox. It needs a Model parent whenever there is at least one triangle.
        Vector3 a = null;
        Vector3 b = null;
        Vector3 c = null;

        int vi_a, vi_b, vi_c;

        int tCount;
        int i, j;
        float tempMinX;
        float tempMaxX;
        float tempMinY;
        float tempMaxY;
        float tempMinZ;
        float tempMaxZ;

        Triangle tri = null;
        Model m = null;

        tri = null;
        c = null;
        b = null;
        a = null;

        if (boundingBox == null)
        {
            boundingBox = new float[6];
        }

        float globalMinX;
        float globalMaxX;
        float globalMinY;
        float globalMaxY;
        float globalMinZ;
        float globalMaxZ;

        // Start values that a triangle's corners replace; with no triangles they survive, and the
        // later steps give a cube of side 2,000,000 centred on the origin.
        globalMinX = 1000000;
        globalMaxX = -1000000;

        globalMinY = 1000000;
        globalMaxY = -1000000;

        globalMinZ = 1000000;
        globalMaxZ = -1000000;

        m = (Model)m_ParentModelRef;

        tCount = TriangleCount;
        i = 0;

        while (i < tCount)
        {
            tri = GetTriangle(i);
            vi_a = tri.VertexIndices[0];
            vi_b = tri.VertexIndices[1];
            vi_c = tri.VertexIndices[2];

            // The corner names run opposite to the index order; only minima and maxima are taken,
            // so the order has no effect.
            c = m.VertexList[vi_a].position;
            b = m.VertexList[vi_b].position;
            a = m.VertexList[vi_c].position;

            tempMinX = 100000;
            tempMaxX = -100000;

            tempMinX = Math.Min(c.X, b.X);
            tempMinX = Math.Min(tempMinX, a.X);

            globalMinX = Math.Min(tempMinX, globalMinX);

            tempMaxX = Math.Max(c.X, b.X);
            tempMaxX = Math.Max(tempMaxX, a.X);

            globalMaxX = Math.Max(tempMaxX, globalMaxX);

            tempMinY = 100000;
            tempMaxY = -100000;

            tempMinY = Math.Min(c.Y, b.Y);
            tempMinY = Math.Min(tempMinY, a.Y);

            globalMinY = Math.Min(tempMinY, globalMinY);

            tempMaxY = Math.Max(c.Y, b.Y);
            tempMaxY = Math.Max(tempMaxY, a.Y);

            globalMaxY = Math.Max(tempMaxY, globalMaxY);

            tempMinZ = 100000;

            // flip Z axis
            tempMinZ = Math.Min(-c.Z, -b.Z);
            tempMinZ = Math.Min(tempMinZ, -a.Z);

            globalMinZ = Math.Min(tempMinZ, globalMinZ);

            tempMaxZ = -100000;
            tempMaxZ = Math.Max(-c.Z, -b.Z);
            tempMaxZ = Math.Max(tempMaxZ, -a.Z);

            globalMaxZ = Math.Max(tempMaxZ, globalMaxZ);

            ++i;
        }

        // The stored z range is in negated z: corners at z 1 and z 3 are stored here as -3 and -1.
        boundingBox[0] = globalMinX;
        boundingBox[1] = globalMaxX;

        boundingBox[2] = globalMinY;
        boundingBox[3] = globalMaxY;

        boundingBox[4] = globalMinZ;
        boundingBox[5] = globalMaxZ;

        // CalcGeomCenter reads the raw box and negates z back, so m_Position.Z is 2 in that
        // example; CalcLargestBoundingBox then rewrites entries 4 and 5 around that value.
        CalcGeomCenter();
        CalcLargestBoundingBox();




        // calc the selection box    

        if (selectionBox == null)
        {
            selectionBox = new float[6];
        }

        // The box is a cube by now, so all three quarter values are equal, as are the three
        // halves: a side of 4 gives 1 and 2.
        selectionBox[0] = (float)((boundingBox[1] - boundingBox[0]) / 4.00f);
        selectionBox[1] = (float)((boundingBox[3] - boundingBox[2]) / 4.00f);
        selectionBox[2] = (float)((boundingBox[5] - boundingBox[4]) / 4.00f);

        selectionBox[3] = (float)((boundingBox[1] - boundingBox[0]) / 2.00f);
        selectionBox[4] = (float)((boundingBox[3] - boundingBox[2]) / 2.00f);
        selectionBox[5] = (float)((boundingBox[5] - boundingBox[4]) / 2.00f);



        // calculate the bbox for all matmeshes now also
        if (m_MaterialMeshList != null)
        {
            // Each material mesh computes its own box after this mesh's box is done.
            j = 0;
            while (j < m_MaterialMeshList.Count)
            {
                m_MaterialMeshList[j].CalcBoundingBox();
                ++j;
            }
        }
    }

    public void DrawBoundingBox()
    {
    }

    public void DrawSelectionBox()
    {
        // CalcBoundingBox fills selectionBox in the same call that creates boundingBox, and
        // DrawBoxCorners relies on it.
        if (boundingBox == null)
            return;

        // Lighting is off so the white corner lines keep their plain colour; it is switched back
        // on afterwards, whatever its state was before.
        Module1.glDisable(0x0B50 /*GL_LIGHTING*/);
        DrawBoxCorners(
                boundingBox[0], boundingBox[1],
                boundingBox[2], boundingBox[3],
                boundingBox[4], boundingBox[5]
            );
        Module1.glEnable(0x0B50 /*GL_LIGHTING */);
    }

    public void DrawBoxCorners(
            float x1, float x2,
            float y1, float y2,
            float z1, float z2
        )
    {
        // Draws eight corner marks around m_Position. For each one the matrix is pushed, moved by
        // plus or minus the half extents towards a cube corner, turned by the given angles about
        // m_Position through SelfRotate, and popped again, so each corner starts from the caller's
        // matrix.
        Module1.glDisable(0x0DE1 /*GL_TEXTURE_2D */ );

        // draw actual box
        // draw corners
        Module1.glLineWidth(1);
        Module1.glColor3f(1.0f, 1.0f, 1.0f);

        // uggly .. i know ...
        float xl = selectionBox[0];
        float yl = selectionBox[1];
        float zl = selectionBox[2];

        float xt = selectionBox[3];
        float yt = selectionBox[4];
        float zt = selectionBox[5];

        // bottom
        Module1.glPushMatrix();

        // Moves towards the (-x, -y, -z) corner; the blocks below cover the other seven sign
        // combinations.
        Module1.glTranslatef(-xt, -yt, -zt);
        SelfRotate(90.0f, 0.0f, 0.0f);
        DrawCorner(xl, yl, zl);

        Module1.glPopMatrix();


        Module1.glPushMatrix();

        Module1.glTranslatef(-xt, yt, -zt);
        SelfRotate(90.0f, 0.0f, 0.0f);
        DrawCorner(xl, zl, yl);

        Module1.glPopMatrix();



        Module1.glPushMatrix();

        Module1.glTranslatef(-xt, -yt, zt);
        SelfRotate(-90.0f, 0.0f, 0.0f);
        DrawCorner(xl, zl, yl);

        Module1.glPopMatrix();


        Module1.glPushMatrix();

        Module1.glTranslatef(-xt, yt, zt);
        SelfRotate(-180.0f, 0.0f, 0.0f);
        DrawCorner(xl, yl, zl);

        Module1.glPopMatrix();

        // top
        Module1.glPushMatrix();

        Module1.glTranslatef(xt, -yt, -zt);
        SelfRotate(0.0f, 0.0f, 90.0f);
        DrawCorner(yl, xl, zl);

        Module1.glPopMatrix();


        Module1.glPushMatrix();

        Module1.glTranslatef(xt, yt, -zt);
        SelfRotate(90.0f, 0.0f, 90.0f);
        DrawCorner(zl, xl, yl);

        Module1.glPopMatrix();



        Module1.glPushMatrix();

        Module1.glTranslatef(xt, -yt, zt);
        SelfRotate(-90.0f, 0.0f, 90.0f);
        DrawCorner(zl, xl, yl);
        Module1.glPopMatrix();


        Module1.glPushMatrix();

        Module1.glTranslatef(xt, yt, zt);
        SelfRotate(-180.0f, 0.0f, 90.0f);
        DrawCorner(yl, xl, zl);

        Module1.glPopMatrix();


        // Texturing is switched on whatever its state was before the call.
        Module1.glEnable(0x0DE1 /*GL_TEXTURE_2D*/ );
    }

	/*
	 * Does a rotation after having shifted
	 * the model to match current position
	 * this rotation is shifted afterwards to
	 * the right postion
	 */
	 
    // does a self rotation
    public void SelfRotate()
    {
        // Translates to m_Position, rotates, then translates back, which turns the geometry about
        // m_Position rather than the origin. Angles are in degrees, as glRotatef takes them, and
        // because GL post-multiplies, vertices are turned about z first, then y, then x.
        Module1.glTranslatef(m_Position.X, m_Position.Y, m_Position.Z);
        Module1.glRotatef(m_WorldRotation.X, 1.0f, 0.0f, 0.0f);
        Module1.glRotatef(m_WorldRotation.Y, 0.0f, 1.0f, 0.0f);
        Module1.glRotatef(m_WorldRotation.Z, 0.0f, 0.0f, 1.0f);
        Module1.glTranslatef(-m_Position.X, -m_Position.Y, -m_Position.Z);
    }

    // see function above
    public void SelfRotate(float xangle, float yangle, float zangle)
    {
        // Same pivot sandwich with explicit angles; DrawBoxCorners uses it to orient each corner
        // mark.
        Module1.glTranslatef(m_Position.X, m_Position.Y, m_Position.Z);
        Module1.glRotatef(xangle, 1.0f, 0.0f, 0.0f);
        Module1.glRotatef(yangle, 0.0f, 1.0f, 0.0f);
        Module1.glRotatef(zangle, 0.0f, 0.0f, 1.0f);
        Module1.glTranslatef(-m_Position.X, -m_Position.Y, -m_Position.Z);
    }


    public void DrawCorner(float xl, float yl, float zl)
    {
        /* axis */
        Module1.glBegin(1 /*GL_LINES*/);
        // Three separate line segments from m_Position along the current x, y and z axes, with
        // lengths xl, yl and zl. Each opens its own glBegin, so this must not be called inside
        // glBegin/glEnd.
        Module1.glVertex3f(m_Position.X, m_Position.Y, m_Position.Z);
        Module1.glVertex3f(m_Position.X + xl, m_Position.Y, m_Position.Z);
        Module1.glEnd();

        Module1.glBegin(1 /*GL_LINES*/);
        Module1.glVertex3f(m_Position.X, m_Position.Y, m_Position.Z);
        Module1.glVertex3f(m_Position.X, m_Position.Y + yl, m_Position.Z);
        Module1.glEnd();

        Module1.glBegin(1 /*GL_LINES*/);
        Module1.glVertex3f(m_Position.X, m_Position.Y, m_Position.Z);
        Module1.glVertex3f(m_Position.X, m_Position.Y, m_Position.Z + zl);
        Module1.glEnd();
    }


    public void CalcGeomCenter()
    {
        // Creates m_Position on first use.
        if (m_Position == null)
            m_Position = new Vector3();

        // Midpoint of each range; z is negated because CalcBoundingBox stores negated z, so a
        // stored range of -3..-1 yields 2.
        m_Position.X = (float)(boundingBox[0] + (boundingBox[1] - boundingBox[0]) / 2.00f);
        m_Position.Y = (float)(boundingBox[2] + (boundingBox[3] - boundingBox[2]) / 2.00f);
        m_Position.Z = (float)-(boundingBox[4] + (boundingBox[5] - boundingBox[4]) / 2.00f);
    }

    /** applies bone transform if bone is available **/
    public void ApplyBoneTransformation()
    {
        // Only the bone's final position is applied, as a translation onto the current matrix.
        // Nothing happens when there is no parent, no skeleton, no bone name, or no bone of that
        // name.
        Bone boneRef = null;
        if (m_ParentModelRef == null)
            return ;
        if (((Model)m_ParentModelRef).m_skeleton != null)
        {
            if (BoneName != null)
                boneRef = (Bone)((Model)m_ParentModelRef).m_skeleton.GetBoneByName(BoneName);
            if (boneRef != null)
            {
                Module1.glTranslatef(boneRef.GetFinalPositionX(), boneRef.GetFinalPositionY(), boneRef.GetFinalPositionZ());
            }
        }
    }
	
	public virtual void LocalCoordAxisX(float x, float y, float z)
	{
		float[] lpm = null;
		// getMatrix returns a copy, so the edited array has to be handed back through set for the
		// change to reach LocalPosMat; this method writes column 0, indices 0 to 2.
		lpm = LocalPosMat.getMatrix ();
		lpm [0*4 + 0] = x;
		lpm [0*4 + 1] = y;
		lpm [0*4 + 2] = z;
		LocalPosMat.set (lpm);
	}
	
	public virtual void LocalCoordAxisY(float x, float y, float z)
	{
		float[] lpm = null;
		lpm = LocalPosMat.getMatrix ();
		// Same copy, edit and set pattern on column 2, indices 8 to 10.
		lpm [2*4 + 0] = x;
		lpm [2*4 + 1] = y;
		lpm [2*4 + 2] = z;
		LocalPosMat.set (lpm);
	}
	
	public virtual void LocalCoordAxisZ(float x, float y, float z)
	{
		float[] lpm = null;
		lpm = LocalPosMat.getMatrix ();
		// Same pattern on column 1, indices 4 to 6.
		lpm [1*4 + 0] = x;
		lpm [1*4 + 1] = y;
		lpm [1*4 + 2] = z;
		LocalPosMat.set (lpm);
	}
	
	public virtual void LocalCoordOrigin(float x, float y, float z)
	{
		float[] lpm = null;
		lpm = LocalPosMat.getMatrix ();
		// Column 3, indices 12 to 14, which holds the translation in SMatrix's layout.
		lpm [3*4 + 0] = x;
		lpm [3*4 + 1] = y;
		lpm [3*4 + 2] = z;
		LocalPosMat.set (lpm);
	}
	
    /// <summary>
    /// Returns 0 when no material mesh has ever been added, since the list is created on first add.
    /// </summary>
    public int MatMeshCount
    {
        get
        {
            if (m_MaterialMeshList != null)
                return m_MaterialMeshList.Count;
            else return 0;
        }
    }

    public Vector3 Position
    {
        get
        {
            return m_Position;
        }
        set
        {
            m_Position = value;
        }
    }

    public Vector3 WorldPosition
    {
        get
        {
            return m_WorldPosition;
        }
        set
        {
            m_WorldPosition = value;
        }
    }

    /** get/set added for compability reasons only .. */
    public Vector3 WorldRotation
    {
        // Euler angles in degrees, passed to glRotatef by ApplyRotation and by the parameterless
        // SelfRotate.
        get
        {
            return m_WorldRotation;
        }
        set
        {
            m_WorldRotation = value;
        }
    }
	
	/// <summary>
	/// The same first and last steps as DrawGL, without the parent model's base world transform. It
	/// pushes no matrix, so the caller must save and restore the matrix around it.
	/// </summary>
	public void ApplyTransformation(){
    	// shift to world position
        ApplyTranslation(m_WorldPosition);

        ApplySelfRotationQuat(m_Position);
    }
    	
    // apply translation from Scene/model/world
    public void ApplyBaseWorldTransformation()
    {
        ((Model)m_ParentModelRef).ApplyBaseWorldTranslation();
        ((Model)m_ParentModelRef).ApplyBaseWorldRotation();
    }
    
    /// <summary>
    /// Needs a non-null vector; Init gives m_WorldPosition one.
    /// </summary>
    public void ApplyTranslation(Vector3 translation)
    {
        Module1.glTranslatef(translation.X, translation.Y, translation.Z);
    }

    // creates a rotation around pivotpoint
    public void ApplyRotation(Vector3 pivotPoint)
    {
        // Pivot form of the parameterless SelfRotate, using m_WorldRotation. With pivot (1,0,0)
        // and 90 degrees about z, a vertex at the pivot stays put while one at the origin moves to
        // (1,-1,0).
        Module1.glTranslatef(pivotPoint.X, pivotPoint.Y, pivotPoint.Z);
        Module1.glRotatef(m_WorldRotation.X, 1.0f, 0.0f, 0.0f);
        Module1.glRotatef(m_WorldRotation.Y, 0.0f, 1.0f, 0.0f);
        Module1.glRotatef(m_WorldRotation.Z, 0.0f, 0.0f, 1.0f);
        Module1.glTranslatef(-pivotPoint.X, -pivotPoint.Y, -pivotPoint.Z);
    }

    public void Rotate(Vector3 angles)
    {
        // Rotates about the current origin, with no pivot shift.
        Module1.glRotatef(angles.X, 1.0f, 0.0f, 0.0f);
        Module1.glRotatef(angles.Y, 0.0f, 1.0f, 0.0f);
        Module1.glRotatef(angles.Z, 0.0f, 0.0f, 1.0f);
    }

	/*##################################*/
	/*#### Mesh Material handling #######*/
	/*##################################*/

    // material mesh management
    public void AddMaterialMesh(MaterialMesh matMesh)
    {
        // The list is created only here; once it exists, client-side drawing of this mesh draws
        // only its material meshes.
        if (m_MaterialMeshList == null)
            m_MaterialMeshList = new List<MaterialMesh>();

        m_MaterialMeshList.Add(matMesh);
    }

	/*################################*/
	/*#### Buffer building ###########*/
	/*################################*/
	
	
	public void BuildMeshGLBuffers(){
		// Client arrays are built first because that step copies GLVBOSupport from the parent
		// model, and the check below reads the copied value. GLVBO records whether the server-side
		// upload succeeded.
		BuildMeshGLBuffersClientside ();
		if(GLVBOSupport) // VBO supported ?!?
			GLVBO = LoadGLBuffersServerSide();
	}
	
	// copy vertexdata from local model vertexlist to mesh
	// arrays
	public unsafe void BuildMeshGLBuffersClientside()
	{
		
		Model m = null;
		float* vert = null; 
		float* normal = null;

		int i;
		int j;
		int v;

		int arrayindx;
		int normIndx;
		int uvIndx;
		int index;
		Triangle tri = null;

		// Vertices are not shared: each triangle gets its own three copies, so 10 triangles give
		// 30 vertices, 90 position floats, 90 normal floats and 60 UV floats.
		m_vertexCnt = TriangleCount * 3;

		int n = m_vertexCnt * 3;
		// Byte counts at 4 per float; a count beyond the limit yields -1, which the uint cast
		// turns into uint.MaxValue.
		int allocsize = (n <= 1073741823) ? (n * 4) : -1;
		m_VertexArray = (float *)Module1.malloc((uint)allocsize);
		
		n = m_vertexCnt * 3;
		allocsize = (n <= 1073741823) ? (n * 4) : -1;
		m_VNormalArray = (float*) Module1.malloc((uint)allocsize);

		n = m_vertexCnt * 2; // since (U,V)
		allocsize = (n <= 1073741823) ? (n * 4) : -1;
		m_UVArray = (float*) Module1.malloc((uint)allocsize);
		
		n = m_vertexCnt; // no need for *VertexCountPerTriangle
		// Two bytes per ushort index.
		allocsize = (n <= 1073741823) ? (n * 2) : -1;
		m_VertexIndexArray = (ushort *)Module1.malloc((uint)allocsize);


		// copy the data from global vertexdata
		// to local mesh
		
		i = 0;
		// create index data for VBO
		while (i < m_vertexCnt)
		{
			// Identity indices; the ushort cast wraps past 65535, so from vertex 65536 on the
			// entries start over at 0.
			m_VertexIndexArray[i] = (ushort)i;
		    i+=1;
		}
		
		arrayindx = 0;
		normIndx = 0;
		uvIndx = 0;
		index = 0;
		i = 0;
		m = (Model)m_ParentModelRef;
		// Copied here so that GLArraysRender and BuildMeshGLBuffers see the parent model's VBO
		// setting.
		GLVBOSupport = m.GLVBOSupport;

		while (i < TriangleCount)
		{
			tri = GetTriangle(i);
			j = 0;

			while (j < 3)
			{
				v = tri.VertexIndices[j];
				// PosXYZ and Normal are read as raw float pointers, three floats each.
				vert = m.VertexList[v].PosXYZ;

				m_VertexArray[arrayindx + 0] = vert[0];
				m_VertexArray[arrayindx + 1] = vert[1];
				m_VertexArray[arrayindx + 2] = vert[2];

				// increment (arrayposition) *3 for (x,y,z)
				arrayindx += 3;

				normal = m.VertexList[v].Normal;

				m_VNormalArray[normIndx + 0] = normal[0];
				m_VNormalArray[normIndx + 1] = normal[1];
				m_VNormalArray[normIndx + 2] = normal[2];
				normIndx += 3;

				// A vertex without an entry in UVWTexList leaves its two UV floats as malloc left
				// them, but uvIndx still advances below, so later UVs stay paired with their
				// vertices.
				if (m.UVWTexList.Count > v)
				{
					m_UVArray[uvIndx + 0] = m.UVWTexList[v].X;
					m_UVArray[uvIndx + 1] = m.UVWTexList[v].Y;
				}

				uvIndx += 2;

				j += 1;
			}

			++i;
		}

		// create arrays for matmesh
		BuildChildMatMeshesGLClientside ();
	}
	
	public void BuildChildMatMeshesGLClientside ()
	{
		// Each material mesh builds its own client arrays, in list order.
		if (m_MaterialMeshList != null) {
			int i = 0;
			while (i < m_MaterialMeshList.Count) {
				m_MaterialMeshList [i].BuildMeshGLBuffersClientside ();
				i += 1;
			}
		}
	}

	public void LoadChildMatMeshesGLServerside ()
	{
		// Each material mesh uploads its own buffers, in list order; with no list this returns at
		// once.
		if (m_MaterialMeshList == null)
			return;

		int i = 0;
		while (i < m_MaterialMeshList.Count) {
			m_MaterialMeshList [i].LoadGLBuffersServerSide ();
			i += 1;
		}
	}

	public void ReleaseChildMatMeshesGLBuffersClientside ()
	{
		// Frees each material mesh's client arrays; ReleaseGLBuffersClientside calls this after
		// freeing its own.
		if (m_MaterialMeshList != null) {
			int i = 0;
			while (i < m_MaterialMeshList.Count) {
				m_MaterialMeshList [i].ReleaseGLBuffersClientside ();
				i += 1;
			}
		}
	}

	public void ReleaseChildMatMeshesGLBuffersServerside ()
	{
		// Server-side counterpart, again in list order.
		if (m_MaterialMeshList != null) {
			int i = 0;
			while (i < m_MaterialMeshList.Count) {
				m_MaterialMeshList [i].ReleaseGLBuffersServerside ();
				i += 1;
			}
		}
	}


	/*##################################*/
	/*##### Mesh Selection management ####*/
	/*#################################*/

    public void ResetToWireModelColor()
    {
        // Only chooses which colour the next Selected = false applies; the current wire colour
        // does not change here.
        m_curWireColorInactive = m_wireModelColorInactive;
    }

    public void ResetToWireMeshColor()
    {
        // Counterpart that chooses the mesh's own random colour for the next deselect.
        m_curWireColorInactive = m_wireMeshColorInactive;
    }

    public bool Selected
    {
        get
        {
            return m_Selected;
        }
        set
        {
            // Selecting applies the global active colour and deselecting applies the chosen
            // inactive colour; either way, every material mesh is deselected.
            m_Selected = value;
            if (m_Selected)
            {
                System.Drawing.Color c = FileViewer.Global.colorCollection.ActiveWireColor;

                // Bytes become floats from 0 to 1: a channel of 255 gives 1.0 and 128 gives about
                // 0.502.
                CurrentWireColor = new Vector3((float) (c.R / 255.00f), (float) (c.G / 255.00f), (float) (c.B / 255.00f));
            }
            else
            {
                CurrentWireColor = m_curWireColorInactive;
            }

            int i;

            if (m_MaterialMeshList != null)
            {
                i = 0;
                while (i < m_MaterialMeshList.Count)
                {
                    m_MaterialMeshList[i].Selected = false;
                    i+=1;
                }
            }
        }
    }

    public Vector3 CurrentWireColor
    {
        get
        {
            return m_curWireColor;
        }
        set
        {
            // Stores a fresh copy, so later edits to the passed vector don't change the wire
            // colour.
            m_curWireColor = new Vector3(value.X, value.Y, value.Z);
        }
    }
    
    public Vector3 ParentModelWireColor
    {
        get
        {
            return m_wireModelColorInactive;
        }
    }

    public Vector3 WireColor
    {
        get
        {
            return m_wireMeshColorInactive;
        }
    }

    public byte[] PickColor
    {
        get
        {
            // The same array is refilled on each read, so a caller holding an earlier result sees
            // it change.
            if (pickColor == null)
            {
                pickColor = new byte[3];
            }
            // The casts truncate: 0.5 gives 127.5, stored as 127, and 1.0 gives 255.
            pickColor[0] = (byte)((uint)(m_wireMeshColorInactive.X * 255.0) & 0xff);
            pickColor[1] = (byte)((uint)(m_wireMeshColorInactive.Y * 255.0) & 0xff);
            pickColor[2] = (byte)((uint)(m_wireMeshColorInactive.Z * 255.0) & 0xff);

            return pickColor;
        }
    }



	/*#######################################*/
	/*##### Texture management ##############*/
	/*#######################################*/

    public bool HasAlphaChannel
    {
        get
        {
            Material m = null;

            // Reading this has a GL side effect: in each of the three no-texture cases it disables
            // GL_TEXTURE_2D before returning false, so it needs a current context.
            if (MaterialIndex == -1)
            {
                Module1.glDisable(0x0DE1 /*GL_TEXTURE_2D */ );
                return false;
            }

            m = (Material)MeshMaterial;

            if (m.TextureCount <= 0)
            {
                Module1.glDisable(0x0DE1 /*GL_TEXTURE_2D */ );
                return false;
            }

            if (m.CurTextureID <= 0)
            {
                Module1.glDisable(0x0DE1 /*GL_TEXTURE_2D */ );
                return false;
            }

            // Otherwise the answer comes from the material's current GL texture, and the texturing
            // state is left alone.
            return m.CurGLTexture.HasAlphaChannel;
        }
    }

	/*##### Access/properties ####*/
	/*###########################*/
	
	
    public unsafe float * VertArray
    {
        get
        {
            // A caller's copy of this pointer becomes invalid once ReleaseGLBuffersClientside
            // frees the array; it is null before the build.
            return m_VertexArray;
        }
    }


	/*######################################*/
	/*#### Release Mesh GLBuffers ##########*/
	/*######################################*/
	
    public void ReleaseGLBuffersAll()
    {
        // Frees the client arrays, then the server-side buffers, and clears the counts and buffer
        // handles so that GLVBO reads false afterwards.
        ReleaseGLBuffersClientside();
        ReleaseGLBuffersServerside();

        m_nVertexCount = 0;

        m_nVBOVertices = 0;
        m_nVBONormals = 0;
        m_nVBOTexCoords = 0;

        GLVBO = false;
    }

    public virtual unsafe void ReleaseGLBuffersClientside()
    {
        // Each pointer is freed only if it is set and is nulled afterwards, so a second call frees
        // nothing twice.
        if (m_VertexArray != null)
        {
            Module1.free(m_VertexArray);
            m_VertexArray = null;
        }
        if (m_VNormalArray != null)
        {
            Module1.free(m_VNormalArray);
            m_VNormalArray = null;
        }
        if (m_UVArray != null)
        {
            Module1.free(m_UVArray);
            m_UVArray = null;
        }
        if (m_VertexIndexArray != null)
        {
            Module1.free(m_VertexIndexArray);
            m_VertexIndexArray = null;
        }

        // release arrays in matMeshes
        ReleaseChildMatMeshesGLBuffersClientside();
    }



	/*####################################*/
	/*#### Mesh GL calls #################*/
	/*####################################*/

    public void Draw(uint mode)
    {
        // mode is a set of RenderModeTypes bits, passed on to the render passes.
        DrawGL(mode);
    }


    private void Init()
    {

        // Two colours are drawn. The first becomes the mesh's own inactive colour; the wire colour
        // set from it here is overwritten below with the model colour in both branches.
        System.Drawing.Color c = Global.colorCollection.GetRandomColor();
        m_curWireColor = new Vector3((float) (c.R / 255.00f), (float) (c.G / 255.00f), (float) (c.B / 255.00f));
        
        m_wireMeshColorInactive = new Vector3((float) (c.R / 255.00f), (float) (c.G / 255.00f), (float) (c.B / 255.00f));


        if (m_ParentModelRef != null)
        {
            // The parent's pick bytes, 0 to 255, are scaled to 0 to 1.
            byte[] colors = ((Model)m_ParentModelRef).PickColor;
            m_wireModelColorInactive = new Vector3((float)(colors[0] / 255.00f), 
                                                   (float)(colors[1] / 255.00f),
                                                   (float)(colors[2] / 255.00f));
            m_curWireColorInactive = m_wireModelColorInactive;
            CurrentWireColor = m_curWireColorInactive;
            m_curWireColor = new Vector3((float)(colors[0] / 255.00f),
                                         (float)(colors[1] / 255.00f),
                                         (float)(colors[2] / 255.00f));
        }
        else
        {
            c = Global.colorCollection.GetRandomColor();
            m_wireModelColorInactive = new Vector3((float) (c.R / 255.00f), (float) (c.G / 255.00f), (float) (c.B / 255.00f));
            m_curWireColorInactive = m_wireModelColorInactive;
            CurrentWireColor = m_curWireColorInactive;
            m_curWireColor = new Vector3((float) (c.R / 255.00f), (float) (c.G / 255.00f), (float) (c.B / 255.00f));
        }

        // Default name from the shared counter, for example Mesh3 for the fourth mesh created.
        int objID = nameID;
        StringBuilder str = new StringBuilder("Mesh" + objID.ToString());
        ++nameID;
        Name = str.ToString();

        m_nVBOVertices = 0;
        m_nVertexCount = 0;
        m_nVertIndexOffset = 0;
        m_nVertexCount = 0;

        TriangleList = new List<Triangle>();

        // init material index
        MaterialIndex = -1;

        // VBO use stays off until BuildMeshGLBuffersClientside copies the model's setting.
        GLVBOSupport = false;
        GLVBO = false;
        m_nVBOTexCoords = 0;
        m_nVBONormals = 0;
        m_nVBOVertices = 0;

        m_WorldPosition = new Vector3(0.0f, 0.0f, 0.0f);
        m_WorldRotation = new Vector3(0.0f, 0.0f, 0.0f);
		m_RotationQuat.Init(0.0f, 0.0f, 0.0f);
        m_Purge = false;

        // Starts as the identity matrix.
        LocalPosMat = new SMatrix ();
    }

    private void DrawGL(uint mode)
    {
        // The push and pop bracket the whole transform so nothing carries over to the next mesh
        // drawn. The order is world position, then the parent model's base translation and
        // rotation, then ApplySelfRotationQuat with m_Position.
        Module1.glPushMatrix();
       
       ApplyTranslation (m_WorldPosition);

        ((Model)m_ParentModelRef).ApplyBaseWorldTranslation();
        ((Model)m_ParentModelRef).ApplyBaseWorldRotation();
        
        ApplySelfRotationQuat(m_Position);
       
        
        // GLVBO is true only after a successful server-side load.
        if (GLVBO)
            DrawGLArraysServerside(mode);
        else
            DrawGLArraysClientside(mode);


        Module1.glPopMatrix();
    }

    private unsafe void DrawGLArraysClientside(uint renderMode)
    {
        // draw it ! :)
        if (m_MaterialMeshList != null)
        {
            // When material meshes are present, only they draw, and this mesh's own arrays are
            // skipped.
            DrawChildMatMeshesGLClientside(renderMode);
        }
        else
        {

            // All three client arrays are enabled and pointed at the mesh's malloc'd data, then
            // disabled after rendering so later draw calls don't read these pointers.
            Module1.glEnableClientState(0x8074 /*GL_VERTEX_ARRAY */);
            Module1.glVertexPointer(3, 0x1406 /*GL_FLOAT*/, 0, m_VertexArray);
          
            Module1.glEnableClientState(0x8075 /*GL_NORMAL_ARRAY */);
            Module1.glNormalPointer(0x1406 /*GL_FLOAT*/, 0, m_VNormalArray);

            Module1.glEnableClientState(0x8078 /*GL_TEXTURE_COORD_ARRAY */);
            Module1.glTexCoordPointer(2,0x1406 /*GL_FLOAT*/, 0, m_UVArray);

            GLArraysRender(renderMode);

            Module1.glDisableClientState(0x8074 /* GL_VERTEX_ARRAY */);
            Module1.glDisableClientState(0x8075 /* GL_NORMAL_ARRAY */);
            Module1.glDisableClientState(0x8078 /* GL_TEXTURE_COORD_ARRAY */);   
        }
    }

	// recursive calling 
	private void DrawChildMatMeshesGLClientside (uint renderMode)
	{
		if (m_MaterialMeshList != null) {
			int i = 0;
			while (i < m_MaterialMeshList.Count) {
				m_MaterialMeshList [i].DrawGLArraysClientside (renderMode);
				i += 1;
			}
		}
	}

	// recursive calling
	private void DrawChildMatMeshesGLServerside (uint renderMode)
	{
		if (m_MaterialMeshList != null) {
			int i = 0;
			while (i < m_MaterialMeshList.Count) {
				// A child gets an outline pass only when it is selected and this mesh is not, and
				// WIRE_PLUS takes precedence over WIRE. Mode 0x0006 (WIRE and FILLED) on such a
				// child draws it once with 0x0002 and then once with 0x0004.
				if (m_MaterialMeshList [i].Selected && !Selected) {
					if ((renderMode & 0x10000 /* RenderModeTypes.WIRE_PLUS*/) != 0)
						m_MaterialMeshList [i].DrawGLArraysServerside (0x10000 /*RenderModeTypes.WIRE_PLUS*/);
					else if ((renderMode & 0x0002 /*RenderModeTypes.WIRE*/) != 0)
						m_MaterialMeshList [i].DrawGLArraysServerside (0x0002 /*RenderModeTypes.WIRE*/);
				}
				// The filled pass runs for every child, whatever its selection; the other bits are
				// not passed on.
				if ((renderMode & 0x0004 /*RenderModeTypes.FILLED*/) != 0)
					m_MaterialMeshList [i].DrawGLArraysServerside (0x0004 /*RenderModeTypes.FILLED*/);
				i += 1;
			}
		}
	}

    private unsafe void GLArraysRender(uint renderMode)
    {
        byte[] colorPB = null;
        ushort *indexArray = m_VertexIndexArray;

        if (GLVBOSupport)
            indexArray = null;

        // Each set bit adds a pass, in this order: points, wireframe, pick, ally colour, filled,
        // then the WIRE_HIGH tail. Mode 0x0006 draws the wireframe and then the filled surface.
        if ((renderMode & 0x0001 /*RenderModeTypes.VERT*/) != 0)
        {
            Module1.glPolygonMode(0x0408 /*GL_FRONT_AND_BACK*/, 0x1B00 /*GL_POINT */);            
            Module1.glShadeModel(0x1D01 /*GL_FLAT*/);
            Module1.glDisable(0x0B50 /*GL_LIGHTING*/);
            Module1.glDisable(0x0DE1 /*GL_TEXTURE_2D */ );

            // Blue points of size 3 at every vertex.
            Module1.glPointSize(3);
            Module1.glColor3f(0.0f, 0.0f, 1.0f);
            Module1.glPushMatrix();
            Module1.glDrawArrays(0x0000 /*GL_POINTS*/, 0, m_vertexCnt);
            Module1.glPopMatrix();

            Module1.glEnable(0x0DE1 /*GL_TEXTURE_2D */ );
            Module1.glEnable(0x0B50 /*GL_LIGHTING*/);
        }

        if (((renderMode & 0x0002 /*RenderModeTypes.WIRE*/) != 0) ||
            ((renderMode & 0x10000 /* RenderModeTypes.WIRE_PLUS*/)  != 0)) // new service mode :)
        {
            Module1.glPolygonMode(0x0408 /*GL_FRONT_AND_BACK*/, 0x1B01 /*GL_LINE */);
            Module1.glDisable(0x0B50 /*GL_LIGHTING*/);
            Module1.glDisable(0x0DE1 /*GL_TEXTURE_2D */ );

            // The wire colour follows selection through CurrentWireColor; WIRE_HIGH widens the
            // lines to 2 pixels.
            Module1.glColor3f(CurrentWireColor.X, CurrentWireColor.Y, CurrentWireColor.Z);
            Module1.glLineWidth(1);

            if ((renderMode & 0x2000 /*RenderModeTypes.WIRE_HIGH*/) != 0)
                Module1.glLineWidth(2);

            Module1.glDrawArrays(0x0004 /*GL_TRIANGLES*/, 0, m_vertexCnt);

            Module1.glEnable(0x0DE1 /*GL_TEXTURE_2D */ );
            Module1.glEnable(0x0B50 /*GL_LIGHTING*/);
        }

        if ((renderMode & 0x4000 /*RenderModeTypes.PICK*/) != 0)
        {
            Module1.glPolygonMode(0x0408 /*GL_FRONT_AND_BACK*/, 0x1B02 /*GL_FILL */);
            Module1.glShadeModel(0x1D01 /*GL_FLAT*/);

            // PICK fills flat with the parent model's pick colour, and ALLYFRIEND below fills with
            // this mesh's own PickColor.
            colorPB = ((Model)m_ParentModelRef).PickColor;
            Module1.glColor3ub(colorPB[0], colorPB[1], colorPB[2]);

            Module1.glPushMatrix();
            Module1.glDrawArrays(0x0004 /*GL_TRIANGLES*/, 0, m_vertexCnt);
            Module1.glPopMatrix();
        }
        if ((renderMode & 0x8000 /*RenderModeTypes.ALLYFRIEND*/) != 0)
        {
            Module1.glPolygonMode(0x0408 /*GL_FRONT_AND_BACK*/, 0x1B02 /*GL_FILL */);
            Module1.glShadeModel(0x1D01 /*GL_FLAT*/);
            Module1.glColor3ub(PickColor[0], PickColor[1], PickColor[2]);
            Module1.glPushMatrix();
            Module1.glDrawArrays(0x0004 /*GL_TRIANGLES*/, 0, m_vertexCnt);
            Module1.glPopMatrix();
        }
        
        if ((renderMode & 0x0004 /*RenderModeTypes.FILLED*/) != 0)
        {
			// With GL_COLOR_MATERIAL on, the colour BindGLTexture sets becomes the material
			// colour: white with a texture, the diffuse colour without one, and green when there
			// is no material.
			Module1.glEnable(0x0B57 /*GL_COLOR_MATERIAL */);
            Module1.glPushMatrix();
            Module1.glPolygonMode(0x0408 /*GL_FRONT_AND_BACK*/, 0x1B02/*GL_FILL */);
            Module1.glShadeModel(0x1D01 /*GL_FLAT*/);

            BindGLTexture();
            // Textures with alpha go through the three-pass blend; opaque ones get depth testing
            // switched on if it was off, and a single plain draw.
            if (HasAlphaChannel)
            {
                Module1.glColor3f(1.0f, 1.0f, 1.0f);
                CullModeSortingTrick ();
            }
            else
            {
                if (Module1.glIsEnabled(0x0B71 /*GL_DEPTH_TEST*/) == 0)
                    Module1.glEnable(0x0B71 /*GL_DEPTH_TEST*/);

                Module1.glDrawArrays(0x0004 /*GL_TRIANGLES*/, 0, m_vertexCnt);
            }
            Module1.glDisable(0x0B57 /*GL_COLOR_MATERIAL */);

            UnBindGLTexture();
            Module1.glPopMatrix();
        }

        // Leaves texturing disabled after a WIRE_HIGH pass.
        if ((renderMode & 0x2000 /*RenderModeTypes.WIRE_HIGH*/) != 0)
        {
            Module1.glPushMatrix();
            UnBindGLTexture();
            Module1.glPopMatrix();
        }
    }
    
	private void CullModeSortingTrick ()
	{
		// Draws the mesh three times with alpha blending. First only back faces (front faces
		// culled) with depth writes off, then only front faces, so in a closed mesh the far side
		// blends in before the near side. A final pass of all faces, with depth writes back on and
		// blending still on, records depth for what follows.
		Module1.glEnable (0x0BE2 /*GL_BLEND*/);
		Module1.glBlendFunc (0x0302/*SrcAlpha*/, 0x0303 /*InvSrcAlpha */);
		Module1.glDepthMask (0);
		Module1.glCullFace (0x0404 /*GL_FRONT*/);
		Module1.glEnable (0x0B44 /*GL_CULL_FACE*/);
		
		Module1.glDrawArrays (0x0004 /*GL_TRIANGLES*/, 0, m_vertexCnt);
		
		Module1.glCullFace (0x0405/*GL_BACK*/);
		Module1.glDrawArrays (0x0004 /*GL_TRIANGLES*/, 0, m_vertexCnt);
		
		Module1.glDisable (0x0B44 /*GL_CULL_FACE*/);
		Module1.glDepthMask (1);
		
		Module1.glDrawArrays (0x0004 /*GL_TRIANGLES*/, 0, m_vertexCnt);
		
		Module1.glDisable (0x0BE2 /*GL_BLEND*/);
	}

    private unsafe void DrawWireGLVA()
    {
        // allocate space
        int tcnt, i, j, k;
        // Builds a temporary unindexed position array straight from the parent model, draws it as
        // a white wireframe and frees it before returning, independent of m_VertexArray.
        float* tempArray;
        float* tempPosV = null;
        Triangle tri = null;

        tcnt = TriangleCount * 3;

        int t = tcnt * 3;
        int allocsize = (t <= 1073741823) ? (t * 4) : -1;
        tempArray = (float *)Module1.malloc((uint)allocsize);
        j = 0;

        Model m = (Model)m_ParentModelRef;

        i = 0;
        while (i < TriangleCount)
        {
            tri = GetTriangle(i);

            k = 0;
            while (k < 3)
            {
                int vertexIndex = tri.VertexIndices[k];

                tempPosV = m.VertexList[vertexIndex].PosXYZ;

                tempArray[j + 0] = tempPosV[0];
                tempArray[j + 1] = tempPosV[1];
                tempArray[j + 2] = tempPosV[2];

                j += 3;

                ++k;
            }

            ++i;
        }

        tcnt = TriangleCount * 3;



        // draw array
        Module1.glEnableClientState(0x8074 /*GL_VERTEX_ARRAY */);
        Module1.glVertexPointer(3, 0x1406 /*GL_FLOAT*/, 0, tempArray);


        Module1.glDisable(0x0B50 /*GL_LIGHTING*/);
        Module1.glDisable(0x0DE1 /*GL_TEXTURE_2D */ );

        Module1.glPolygonMode(0x0408 /*GL_FRONT_AND_BACK*/, 0x1B01 /*GL_LINE */);
        Module1.glShadeModel(0x1D00 /*GL_SMOOTH*/);
        Module1.glColor3f(1.0f, 1.0f, 1.0f);
        Module1.glLineWidth(1);
        Module1.glDrawArrays(0x0004 /*GL_TRIANGLES*/, 0, tcnt);

        Module1.glEnable(0x0DE1 /*GL_TEXTURE_2D */ );
        Module1.glEnable(0x0B50 /*GL_LIGHTING*/);

        Module1.glDisableClientState(0x8074 /*GL_VERTEX_ARRAY */);

        Module1.free(tempArray);
        tempArray = null;
    }

    private void DisposeManaged()
    {
        ReleaseResources();
    }

    public virtual IMaterial CreateMaterial()
    {
        Material mat = new Material();
        // MaterialIndex takes the count read before the add; with two materials present it becomes
        // 2.
        MaterialIndex = m_MaterialServices.MaterialCount;
        m_MaterialServices.Add(mat);
        return mat;
    }

    public virtual void AddTriangle(int triIndex, int vindexA, int vindexB, int vindexC)
    {
        Triangle tri = null;

        // A non-negative triIndex with all three vertex indices -1 shares the parent model's
        // triangle object itself, so a later SetTriNormal changes the model's triangle too.
        // Otherwise a new triangle is built and triIndex is ignored: AddTriangle(5,-1,-1,-1)
        // shares triangle 5, while AddTriangle(5,0,1,2) creates one from vertices 0, 1 and 2.
        if (triIndex >= 0 && vindexA == -1 && vindexB == -1 && vindexC == -1)
        {
            if (triIndex < m_ParentModelRef.TriangleCount)
            {
                tri = ((Model)m_ParentModelRef).GetTriangle(triIndex);
                TriangleList.Add(tri);
            }
            else
            {
                // An index at or past the model's triangle count shows a message box and adds
                // nothing.
                MessageBox.Show("\n triIndex  : " + triIndex + " bigger than TriangleCount: " + m_ParentModelRef.TriangleCount,
                                "Mesh::AddTriangle MESSAGE",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);
            }
        }
        else
        {
            TriangleList.Add(new Triangle(vindexA, vindexB, vindexC));
        }
    }

    public virtual int[] GetTriangleVIndices(int triIndex)
    {
        // Copies into a new array, so the caller can't alter the triangle's index list.
        int[] indices = new int[3];
        Triangle tri = GetTriangle(triIndex);

        int i = 0;
        while (i < 3)
        {
            indices[i] = tri.VertexIndices[i];
            i += 1;
        }

        return indices;
    }

    public virtual void SetDuplicateVert(int i, int triIndex)
    {
        Triangle tri = GetTriangle(triIndex);
        List<int> vIndices = tri.VertexIndices;
        Model m = (Model)m_ParentModelRef;

        // The model is called for each of the triangle's three vertices and, unless i is -1, for
        // vertex i as well, each time with this triIndex.
        m.SetDuplicateVert(vIndices[0], triIndex);
        m.SetDuplicateVert(vIndices[1], triIndex);
        m.SetDuplicateVert(vIndices[2], triIndex);

        if (i != -1)
            m.SetDuplicateVert(i, triIndex);
    }

    public void ApplyMaterial()
    {
    }

    public bool BindGLTexture()
    {
        Material m = null;
        Vector3 diffuse = null;

        // Returns true only when a texture is bound. With no material, texturing goes off and the
        // colour is green; with a material that has no textures or no positive current texture ID,
        // texturing goes off and its diffuse colour is used; otherwise the colour is white and the
        // texture is bound.
        if (MaterialIndex == -1)
        {
            Module1.glDisable(0x0DE1 /*GL_TEXTURE_2D */ );
            Module1.glColor4f(0.0f, 1.0f, 0.0f, 0.0f);
            return false;
        }

        m = (Material)MeshMaterial;

        if (m.TextureCount <= 0)
        {
            Module1.glDisable(0x0DE1 /*GL_TEXTURE_2D */ );
            diffuse = m.DiffuseColor;
            Module1.glColor3f(diffuse.X, diffuse.Y, diffuse.Z);
            return false;
        }

        if (m.CurTextureID <= 0)
        {
            Module1.glDisable(0x0DE1 /*GL_TEXTURE_2D */ );
            diffuse = m.DiffuseColor;
            Module1.glColor3f(diffuse.X, diffuse.Y, diffuse.Z);
            return false;
        }

        Module1.glColor4f(1.0f, 1.0f, 1.0f, 0.0f);
        Module1.glEnable(0x0DE1 /*GL_TEXTURE_2D */ );
        Module1.glBindTexture(0x0DE1 /*GL_TEXTURE_2D */, (uint)m.CurTextureID);
        return true;
    }

    public bool UnBindGLTexture()
    {
        // Always returns true.
        Module1.glDisable(0x0DE1 /*GL_TEXTURE_2D */ );
        return true;
    }

    public void AlphaBlendGL(bool value)
    {
        if (value)
        {
            // Blending is enabled only when the current texture has alpha, and HasAlphaChannel may
            // disable GL_TEXTURE_2D while answering. Passing false disables blending if it is on.
            if (HasAlphaChannel)
            {
                Module1.glEnable(0x0BE2 /*GL_BLEND*/);
                Module1.glBlendFunc(0x0302 /*SrcAlpha*/, 0x0303 /*InvSrcAlpha */);
            }
        }
        else if (Module1.glIsEnabled(0x0BE2 /*GL_BLEND*/) != 0)
        {
            Module1.glDisable(0x0BE2 /*GL_BLEND*/);
        }
    }

    public void DrawWire()
    {
    }

    public void ReleaseResources()
    {
        ReleaseGLResources();
    }

    public void ReleaseGLResources()
    {
        // With server buffers, everything is freed; otherwise only the client arrays.
        if (GLVBO)
            ReleaseGLBuffersAll();
        else
            ReleaseGLBuffersClientside();
    }

    public MaterialMesh GetMatMesh(string matMeshName)
    {
        if (m_MaterialMeshList != null)
        {
            int i = 0;
            while (i < m_MaterialMeshList.Count)
            {
                // string.Equals compares ordinally and case-sensitively; the first match in list
                // order wins, and null is returned when there is no list or no match.
                if (m_MaterialMeshList[i].Name.Equals(matMeshName))
                    return m_MaterialMeshList[i];
                i += 1;
            }
        }

        return null;
    }

    public Triangle GetTriangle(int triIndex)
    {
        // An index outside 0 to TriangleCount-1 makes List throw ArgumentOutOfRangeException.
        return TriangleList[triIndex];
    }

    public void SetTriNormal(int triIndex, Vector3 normal)
    {
        TriangleList[triIndex].Normal = normal;
    }

    public Vector3 GetTriNormal(int triIndex)
    {
        return TriangleList[triIndex].Normal;
    }

    public bool GLVBOSupport
    {
        get
        {
            return m_bGLVBOSupported;
        }
        set
        {
            m_bGLVBOSupported = value;
        }
    }

    public bool GLVBO
    {
        get
        {
            return m_bVBOCreated;
        }
        set
        {
            m_bVBOCreated = value;
        }
    }

    public virtual IModel ParentModel
    {
        get
        {
            return m_ParentModelRef;
        }
        set
        {
            m_ParentModelRef = value;
        }
    }

    public virtual string Name
    {
        get
        {
            return _name;
        }
        set
        {
            _name = value;
        }
    }

    public virtual string BoneName
    {
        get
        {
            return _bonename;
        }
        set
        {
            _bonename = value;
        }
    }

    public virtual IMaterial MeshMaterial
    {
        get
        {
            return m_MaterialServices.GetMaterialByIndex(MaterialIndex);
        }
        set
        {
            // Setting replaces the material: the current one is removed if found, then the new one
            // is appended and MaterialIndex is set to the count read just before appending.
            Material old = m_MaterialServices.GetMaterialByIndex(MaterialIndex);
            if (old != null)
                m_MaterialServices.Remove(old);

            MaterialIndex = m_MaterialServices.MaterialCount;
            m_MaterialServices.Add((Material)value);
        }
    }

    public virtual int MaterialIndex
    {
        get
        {
            return m_MaterialIndex;
        }
        set
        {
            m_MaterialIndex = value;
        }
    }

    public virtual int VertexCount
    {
        get
        {
            return m_nVertexCount;
        }
        set
        {
            m_nVertexCount = value;
        }
    }

    public virtual int VertexIndexOffset
    {
        get
        {
            return m_nVertIndexOffset;
        }
        set
        {
            m_nVertIndexOffset = value;
        }
    }

    public virtual int TriangleCount
    {
        get
        {
            // Counts this mesh's own list, shared and newly built triangles alike.
            return TriangleList.Count;
        }
    }

    public virtual int Version
    {
        get
        {
            return m_version;
        }
        set
        {
            m_version = value;
        }
    }

    public virtual int NeighbourID
    {
        get
        {
            return m_NeighbourID;
        }
        set
        {
            m_NeighbourID = value;
        }
    }

    public virtual bool Purge
    {
        get
        {
            return m_Purge;
        }
        set
        {
            m_Purge = value;
        }
    }

    public void LoadMaterialTextures()
    {
        Material m = null;

        // Loads the mesh's own material first, only when one is set and it has textures, then each
        // material mesh in turn; Glb.BlendAlphaChannel can make materials skip GL textures.
        if (MaterialIndex >= 0)
        {
            m = m_MaterialServices.GetMaterialByIndex(MaterialIndex);
            if (m.TextureCount > 0)
                m.LoadTextures();
        }

        if (m_MaterialMeshList != null)
        {
            int i = 0;
            while (i < m_MaterialMeshList.Count)
            {
                m_MaterialMeshList[i].LoadMaterialTextures();
                i += 1;
            }
        }
    }

    protected virtual void Dispose(bool disposing)
    {
        // Only the disposing path releases anything; Dispose(false) does nothing.
        if (disposing)
            DisposeManaged();
    }

    public void Dispose()
    {
        // Releases the GL resources and tells the GC that no finalizer run is needed.
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
