/*
 * Holds one skeleton bone: its name, its parent link, its start pose and its key frame lists, and
 * draws it with immediate-mode OpenGL calls. A loader fills the name, the start position and the
 * rotation (as Euler radians or a 3x3 matrix) and the key frames. SetUp then builds the relative
 * matrix, chains it onto the parent's final matrix, and caches world positions of the bone and its
 * parent for RenderStatic. SetUp recurses up the parent chain and uses the set flag, so a bone is
 * composed once and only after its parent. RenderCurrentFrame instead recomputes positions from
 * whatever m_final holds when it is called.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

public partial class Bone : AnimationInterface.IBone
{
    public string m_Name;
    public string m_ParentName;
    public int m_index;
    public int parentIndex;

    /// <summary>
    /// Skeleton fills this by name linking; SetUp, FlipZY, StaticSetup and the render methods cast
    /// it to Bone, so it must hold a Bone.
    /// </summary>
    public AnimationInterface.IBone m_parentRef;    // Parent bone ref

    public FileViewerTypes.Vector3 m_BoneColor;
    public FileViewerTypes.Vector3 m_JointColor;

    public FileViewerTypes.Vector3 startPosition;
    public FileViewerTypes.Vector3 startRotation;
    /// <summary>
    /// Nine floats read by SetRelativeTranformMatrix when startRotIsMatrix is true;
    /// Skeleton.AddBoneRotMatrix copies them in from native memory.
    /// </summary>
    public float[] m_RotationMatrix;


    public AnimationInterface.IBone Parent
    {
        get { return this.m_parentRef; }
        set { this.m_parentRef = value; }
    }

    public virtual void AddName(String theBoneName)
    {
       
        Name = theBoneName;
    }
    /// <summary>
    /// Builds a managed string from a null-terminated native char pointer and writes the field
    /// directly, not through the virtual Name setter that the String overload uses.
    /// </summary>
    public unsafe virtual void AddName(sbyte* theBoneName)
    {
        string tName = new string(theBoneName);

        m_Name = tName;

        return;
    }
    public virtual string Name
    {
        get { return this.m_Name; }
        set { this.m_Name = value; }
    }
    public virtual string ParentName
    {
        get { return this.m_ParentName; }
        set { this.m_ParentName = value; }
    }
    
    public SMatrix ABSMatrix
    {
        get { return this.m_absolute; }
        set { this.m_absolute = value; }
    }
    public SMatrix FinalMatrix
    {
        get { return this.m_final; }
        set { this.m_final = value; }
    }

    
    /// <summary>
    /// Sets both the start position read by SetUp and the local translation read by
    /// Skeleton.setupBones2; the StartPosition setter updates only the first.
    /// </summary>
    public virtual void SetStartPosition(float x, float y, float z)
    {
        startPosition = new FileViewerTypes.Vector3(x, y, z);
        m_localTranslation = new FileViewerTypes.Vector3(x, y, z);
        
    }
    public virtual FileViewerTypes.Vector3 StartPosition
    {
        get { return startPosition; }
        set { startPosition= new FileViewerTypes.Vector3(value.X, value.Y, value.Z); }
    }

    public virtual void SetStartRotation(float x, float y, float z)
    {
        startRotation = new FileViewerTypes.Vector3(x, y, z);
        m_localRotation = new FileViewerTypes.Vector3(x, y, z);
    }
    public virtual FileViewerTypes.Vector3 StartRotation
    {
        get { return startRotation; }
        set { startRotation = new FileViewerTypes.Vector3(value.X, value.Y, value.Z); }
    }

    public virtual FileViewerTypes.Vector3 BoneColor
    {
        get { return this.m_BoneColor; }
        set { this.m_BoneColor = new FileViewerTypes.Vector3(value.X, value.Y, value.Z); }
    }
    public virtual FileViewerTypes.Vector3 JointColor
    {
        get { return this.m_JointColor; }
        set { this.m_JointColor = new FileViewerTypes.Vector3(value.X, value.Y, value.Z); }
    }
    public virtual void AddParentName(String theParentName)
    {
        ParentName = theParentName;
    }
    public unsafe virtual void AddParentName(sbyte* theParentName)
    {
        string tName = new string(theParentName);
        ParentName = tName;       
        return;
    }
    /// <summary>
    /// True makes SetRelativeTranformMatrix read m_RotationMatrix instead of the Euler angles in
    /// startRotation.
    /// </summary>
    public virtual void SetRotationType([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool rotType)
    {
        startRotIsMatrix = rotType;
    }
    /// <summary>
    /// When true, SetUp finishes with FlipZY instead of StaticSetup.
    /// </summary>
    public virtual void SetFlipZY([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool flipZY)
    {
        this.bFlipZY = flipZY;
    }
    public virtual void SetNumRotKeys(int count)
    {
        //not implemented as yet.
        return;
    }
    public virtual void SetNumPosKeys(int count)
    {
        //not implemented as yet.
        return;
    }
    public virtual void SetPositionKeyFrames()
    {
        //not implemented as yet.
    }
    public virtual void SetRotationKeyFrames()
    {
        //not implemented as yet.
    }

    public virtual void CreatePositionKeyFrames(int aNum)
    {
        // Replaces any existing list, so keys added before are dropped; aNum is only the initial
        // capacity, and Count stays 0 until AddPosKeyFrame appends.
        PositionKeyFrames = new List<KeyFrame>(aNum);
    }
    public virtual void CreateRotationKeyFrames(int aNum)
    {
        RotationKeyFrames = new List<KeyFrame>(aNum);
    }
    public int RotationKeyCount
    {
        get
        {
            return RotationKeyFrames.Count;
        }
        set
        {
            // Only grows capacity and never adds or removes keys, so Count still reports the keys
            // actually added; the guard also keeps Capacity from being set below Count, which List
            // rejects.
            if (RotationKeyFrames.Count < value)
                RotationKeyFrames.Capacity = value;
        }
    }

    public int PositionKeyCount
    {
        get
        {

            return PositionKeyFrames.Count;
        }
        set
        {
            if (PositionKeyFrames.Count< value)
                PositionKeyFrames.Capacity = value;
        }

    }

    /// <summary>
    /// Appends a key and returns its list position, which is also its default Index;
    /// AddRotKeyFrameIndex can later replace that Index. For example, the third key added returns 2
    /// with Index 2.
    /// </summary>
    public virtual int AddRotKeyFrame(float t, float x, float y, float z)
    {
        KeyFrame pKeyFrame = new KeyFrame();
        
        pKeyFrame.Time = t;
        pKeyFrame.Value = new FileViewerTypes.Vector3(x, y, z);
        pKeyFrame.Index = RotationKeyFrames.Count;

        RotationKeyFrames.Add(pKeyFrame);

        return (RotationKeyFrames.Count-1);
    }
    public virtual int AddPosKeyFrame(float t, float x, float y, float z)
    {
        KeyFrame pKeyFrame = new KeyFrame();

        pKeyFrame.Time = t;
        pKeyFrame.Value = new FileViewerTypes.Vector3(x, y, z);
        pKeyFrame.Index = PositionKeyFrames.Count;

        PositionKeyFrames.Add(pKeyFrame);

        return (PositionKeyFrames.Count - 1);
    }

    public virtual int AddScaleKeyFrame(float t, float x, float y, float z)
    {
        KeyFrame pKeyFrame = new KeyFrame();

        pKeyFrame.Time = t;
        pKeyFrame.Value = new FileViewerTypes.Vector3(x, y, z);
        pKeyFrame.Index = ScaleKeyFrames.Count;

        ScaleKeyFrames.Add(pKeyFrame);

        return (ScaleKeyFrames.Count - 1);
    }
    /// <summary>
    /// Multiplies each position and rotation key, component by component, by every scale key with
    /// the same Index; matching is by Index, not by list position or time. For example, a position
    /// key with Index 4 and value (2,1,3) and a scale key with Index 4 and value (0.5,2,1) give
    /// (1,2,3). Keys with no match are unchanged, and if two scale keys share an Index, both are
    /// applied.
    /// </summary>
    public void Apply3dsScale()
    {
        //This is only applicable to bones in 3ds max animations.
        for (int i = 0; i < PositionKeyFrames.Count; i++)
        {
            int curPosIndex = PositionKeyFrames[i].Index;

            for (int j = 0; j < ScaleKeyFrames.Count; j++)
            {
                int curScaleIndex = ScaleKeyFrames[j].Index;

                if (curPosIndex == curScaleIndex)
                {
                    PositionKeyFrames[i].Value.X *= ScaleKeyFrames[j].Value.X;
                    PositionKeyFrames[i].Value.Y *= ScaleKeyFrames[j].Value.Y;
                    PositionKeyFrames[i].Value.Z *= ScaleKeyFrames[j].Value.Z;
                }
            }
        }

        for (int i = 0; i < RotationKeyFrames.Count; i++)
        {
            int curRotIndex = RotationKeyFrames[i].Index;

            for (int j = 0; j < ScaleKeyFrames.Count; j++)
            {
                int curScaleIndex = ScaleKeyFrames[j].Index;

                if (curRotIndex == curScaleIndex)
                {
                    RotationKeyFrames[i].Value.X *= ScaleKeyFrames[j].Value.X;
                    RotationKeyFrames[i].Value.Y *= ScaleKeyFrames[j].Value.Y;
                    RotationKeyFrames[i].Value.Z *= ScaleKeyFrames[j].Value.Z;
                }
            }
        }
    }
    /// <summary>
    /// Overwrites the Index that Apply3dsScale matches on; CurKeyFrame is the list position
    /// returned by AddRotKeyFrame, and a value outside the list throws.
    /// </summary>
    public virtual void AddRotKeyFrameIndex(int CurKeyFrame, int KeyIndex)
    {
        RotationKeyFrames[CurKeyFrame].Index = KeyIndex;
    }
    public virtual void AddPosKeyFrameIndex(int CurKeyFrame, int KeyIndex)
    {
        PositionKeyFrames[CurKeyFrame].Index = KeyIndex;
    }
    public virtual void AddScaleKeyFrameIndex(int CurKeyFrame, int KeyIndex)
    {
        ScaleKeyFrames[CurKeyFrame].Index = KeyIndex;
    }
    public virtual int ParentIndex
    {
        get { return this.parentIndex; }
        set { this.parentIndex= value; }
    }


    public virtual int IndexPosition
    {
        get { return this.m_index; }
        set { this.m_index = value; }
    }

    // Additional IBone Functions.
    public virtual float GetFinalPositionX()
    {
        return m_FinalPosition.x;
    }
    public virtual float GetFinalPositionY()
    {
        return m_FinalPosition.y;
    }
    public virtual float GetFinalPositionZ()
    {
        return m_FinalPosition.z;
    }
    /// <summary>
    /// Bone lines default to yellow and joints to magenta; all key lists start empty, and set is
    /// false so the first SetUp builds the matrices.
    /// </summary>
    public Bone()
    {
        m_BoneColor = new FileViewerTypes.Vector3(1.0f, 1.0f, 0.0f);
        m_JointColor = new FileViewerTypes.Vector3(1.0f, 0.0f, 1.0f);

        m_relative = new SMatrix();
        m_final = new SMatrix();
        m_absolute = new SMatrix();
        m_static = new SMatrix();

        m_FinalPosition = new Vec();
        m_FinalParentPosition = new Vec();
        RotationKeyFrames = new List<KeyFrame>() ;
        PositionKeyFrames = new List<KeyFrame>();
        ScaleKeyFrames = new List<KeyFrame>();
        startRotIsMatrix = false;
        set = false;

        bFlipZY = false;
    }

    /// <summary>
    /// Rebuilds m_relative from the start pose on every call: the rotation comes from the 3x3
    /// matrix or from Euler radians X, Y, Z, then the start position is applied as translation.
    /// </summary>
    public void SetRelativeTranformMatrix()
    {

        if (startRotIsMatrix)
        {
            m_relative.setRotation(m_RotationMatrix);
            m_relative.setTranslation(startPosition.X, startPosition.Y, startPosition.Z);
        }
        else
        {

                m_relative.setRotationRadians(startRotation.X, startRotation.Y, startRotation.Z);
                
                m_relative.setTranslation(startPosition.X, startPosition.Y, startPosition.Z);
            
        }
        
    
    }

    public void SetUp()
    {
        // A bone is composed once; any later call, including the recursive calls made for
        // children, returns at once.
        if (this.set)
            return;

        this.SetRelativeTranformMatrix();

        if (this.m_parentRef == null)
        {
            // A root bone's final matrix is just its relative matrix.
            this.m_final.set(this.m_relative.getMatrix());
        }
        else
        {
            // The parent must be final before its matrix is copied, so it is set up here, which
            // walks up the chain: for root R, child A and grandchild B, calling B first sets up R,
            // then A, then B.
            if (!((Bone)m_parentRef).set)
                ((Bone)this.Parent).SetUp();
            this.m_final.set(((Bone)this.m_parentRef).m_final.getMatrix());
            // The final matrix is the parent's final matrix post-multiplied by this bone's
            // relative transform.
            this.m_final.postMultiply(this.m_relative);
        }

        // The flag is set before the positions are cached; the caching steps read m_final of this
        // bone and of its parent, and both are now final.
        this.set = true;
        if (bFlipZY)
            FlipZY();
        else
            StaticSetup();
    }
    
    /// <summary>
    /// Transforms the origin (0,0,0,1) by the final matrix to get the bone's world position, then
    /// maps (x,y,z) to (x,z,-y); for example (1,2,3) becomes (1,3,-2). The parent position gets the
    /// same swap, and m_static is not copied on this path.
    /// </summary>
    public void FlipZY()
    {
        m_FinalPosition.x = 0;
        m_FinalPosition.y = 0;
        m_FinalPosition.z = 0;
        m_FinalPosition.w = 1;

        m_FinalPosition.transform(this.m_final);
        float tmp;
        tmp = m_FinalPosition.z;
        m_FinalPosition.z = -m_FinalPosition.y; // FLIPZY
        m_FinalPosition.y = tmp;    // FLIPZY

        if (this.m_parentRef != null)
        {
            m_FinalParentPosition.x = 0;
            m_FinalParentPosition.y = 0;
            m_FinalParentPosition.z = 0;
            m_FinalParentPosition.w = 1;

            m_FinalParentPosition.transform(((Bone)this.m_parentRef).m_final);
            tmp = m_FinalParentPosition.z;
            m_FinalParentPosition.z = -m_FinalParentPosition.y; // FLIPZY
            m_FinalParentPosition.y = tmp;    // FLIPZY
        }
    }

    
    /// <summary>
    /// Does the same origin transform as FlipZY without swapping axes, and also saves a snapshot of
    /// m_final into m_static.
    /// </summary>
    public void StaticSetup()
    {
        m_FinalPosition.x = 0;
        m_FinalPosition.y = 0;
        m_FinalPosition.z = 0;
        m_FinalPosition.w = 1;

        m_FinalPosition.transform(this.m_final);

        if (this.m_parentRef !=null)
        {
            m_FinalParentPosition.x = 0;
            m_FinalParentPosition.y = 0;
            m_FinalParentPosition.z = 0;
            m_FinalParentPosition.w = 1;

            m_FinalParentPosition.transform(((Bone)this.m_parentRef).m_final);
        }

        this.m_static.set(this.m_final.getMatrix());
    }

    // Render the bones
    public void RenderStatic()
    {
        // Draws the positions cached by SetUp, so it shows the pose as of the last SetUp;
        // texturing is off so the flat colour shows.
        Module1.glDisable(Module1.GL_TEXTURE_2D);
        Module1.glLineWidth(2);
        
        Module1.glColor3f( this.m_BoneColor.X, this.m_BoneColor.Y, this.m_BoneColor.Z);
        Module1.glBegin(Module1.GL_LINES);
        Module1.glVertex3d(this.m_FinalPosition.x, this.m_FinalPosition.y, this.m_FinalPosition.z);
        // GL_LINES takes vertices in pairs, so a root bone repeats its own position, which gives a
        // zero-length segment and keeps the pair count even.
        if (this.m_parentRef !=null)
        {
            Module1.glVertex3d(this.m_FinalParentPosition.x, this.m_FinalParentPosition.y,
                this.m_FinalParentPosition.z);
        }
        else
        {
            Module1.glVertex3d(this.m_FinalPosition.x, this.m_FinalPosition.y,
                this.m_FinalPosition.z);
        }

        Module1.glEnd();

        Module1.glPointSize(5);

        Module1.glColor3f(m_JointColor.X, this.m_JointColor.Y, m_JointColor.Z);
        Module1.glBegin(Module1.GL_POINTS);
        Module1.glVertex3d(this.m_FinalPosition.x, this.m_FinalPosition.y, this.m_FinalPosition.z);
        if (this.m_parentRef !=null)
        {
            Module1.glVertex3d(this.m_FinalParentPosition.x, this.m_FinalParentPosition.y,
                this.m_FinalParentPosition.z);
        }
        
        Module1.glEnd();

        // Resets the colour to white and turns texturing back on for later drawing.
        Module1.glColor3f(1.0f, 1.0f, 1.0f);
        Module1.glEnable(Module1.GL_TEXTURE_2D);

    }

    /// <summary>
    /// Recomputes both positions from the current m_final into locals on every call, leaving the
    /// cached positions and m_static untouched, and draws green segments with blue joints; no Z/Y
    /// swap is applied and texture state is not changed here.
    /// </summary>
    public void RenderCurrentFrame()
    {
        Vec lFinalPosition=null;
        Vec lFinalParentPosition=null;

        lFinalPosition = new Vec();
        lFinalParentPosition = new Vec();

        lFinalPosition.x = 0;
        lFinalPosition.y = 0;
        lFinalPosition.z = 0;
        lFinalPosition.w = 1;

        
        lFinalPosition.transform(m_final);

        if (this.m_parentRef != null)
        {
            lFinalParentPosition.x = 0;
            lFinalParentPosition.y = 0;
            lFinalParentPosition.z = 0;
            lFinalParentPosition.w = 1;

            lFinalParentPosition.transform(((Bone)this.Parent).m_final);
        }
        Module1.glLineWidth(2);
        Module1.glColor3f(0.0f, 1.0f, 0.0f);
        Module1.glBegin(Module1.GL_LINES);
        Module1.glVertex3d(lFinalPosition.x, lFinalPosition.y, lFinalPosition.z);
        if (this.m_parentRef != null)
        {
            Module1.glVertex3d(lFinalParentPosition.x, lFinalParentPosition.y,
                lFinalParentPosition.z);
        }
        else
        {
            Module1.glVertex3d(lFinalPosition.x, lFinalPosition.y,
                lFinalPosition.z);
        }

        Module1.glEnd();

        Module1.glPointSize(5);

        Module1.glColor3f(0.0f, 0.0f, 1.0f);
        Module1.glBegin(Module1.GL_POINTS);
        Module1.glVertex3d(lFinalPosition.x, lFinalPosition.y, lFinalPosition.z);
        if (this.m_parentRef != null)
        {
            Module1.glVertex3d(lFinalParentPosition.x, lFinalParentPosition.y,
                lFinalParentPosition.z);
        }
        Module1.glEnd();
    }

    public SMatrix m_absolute;
    public SMatrix m_relative;

    public FileViewerTypes.Vector3 m_localRotation;
    public FileViewerTypes.Vector3 m_localTranslation;

    public int NumPositionKeys;
    // The raw index values are stored in the KeyFrame structure
    public System.Collections.Generic.List<KeyFrame> PositionKeyFrames;

    public int NumRotationKeys;
    // The raw index values are stored in the KeyFrame structure
    public System.Collections.Generic.List<KeyFrame> RotationKeyFrames;

    public int NumScaleKeys = 0;
    public System.Collections.Generic.List<KeyFrame> ScaleKeyFrames;

    public int m_currentTranslationKeyframe;
    public int m_currentRotationKeyframe;

    public SMatrix m_final; // Final calculated position of bone in skeleton.
    public SMatrix m_static;
    public int m_parent;	//parent index;
    /// <summary>
    /// True once SetUp has composed m_final; SetUp returns early while it stays true.
    /// </summary>
    public bool set;
    public bool bFlipZY; //if Z is Y in up axis models, then need to flip.
    public bool startRotIsMatrix;

    /// <summary>
    /// World positions of this bone and of its parent, cached by FlipZY or StaticSetup for
    /// RenderStatic.
    /// </summary>
    public Vec m_FinalPosition;
    public Vec m_FinalParentPosition;

    
};
