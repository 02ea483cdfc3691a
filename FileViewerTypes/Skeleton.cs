/*
 * Owns an ordered list of bones and offers index-based loading calls that forward to the bone at
 * that list position. CreateBone appends, so the n-th bone created is index n for AddBonePos,
 * AddRotKey and the rest. SetUpBones first links parents by matching each ParentName to a bone
 * Name, then runs each bone's SetUp; Render afterwards draws the cached static pose. AdvanceTo and
 * AdvanceToFrame pass the time or frame to every bone, and AdvanceToFrame also draws each bone.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

public class Skeleton : AnimationInterface.ISkeleton
{
    private List<Bone> m_boneList;	// a list of the bones in the skeleton
    private bool bLinked;			// to prevent repetetive linking
    float m_animTime;				// Animation Time

    public Skeleton()
    { 
        m_boneList = new List<Bone>();
        bLinked = false;
    }

    /// <summary>
    /// Advances and draws each bone in list order with lighting off, so the flat line colours show;
    /// lighting is turned back on afterwards.
    /// </summary>
    public void AdvanceToFrame(int frame)
    {
        int i;
        Bone bone = null;

        Module1.glDisable(Module1.GL_LIGHTING);

        for (i = 0; i < BoneCount; ++i)
        {
            bone = (Bone)GetBone(i);
            bone.AdvanceToFrame(frame);
            bone.RenderCurrentFrame();
        }

        Module1.glEnable(Module1.GL_LIGHTING);
    }

    public void AdvanceTo(float time)
    {
        int i;
        Bone bone = null;

        for (i = 0; i < BoneCount; ++i)
        {
            bone = (Bone)GetBone(i);
            bone.AdvanceTo(time);
        }
    }

    /// <summary>
    /// Draws bones from their current m_final without advancing them; lighting and texturing are
    /// off during the loop and turned back on after it.
    /// </summary>
    public void RenderAnimated()
    {
        int i;
        Bone bone = null;

        Module1.glDisable(Module1.GL_LIGHTING);
        Module1.glDisable(Module1.GL_TEXTURE_2D);

        for (i = 0; i < BoneCount; ++i)
        {
            bone = (Bone)GetBone(i);
            bone.RenderCurrentFrame();
        }

        Module1.glEnable(Module1.GL_LIGHTING);
        Module1.glEnable(Module1.GL_TEXTURE_2D);
    }

    /// <summary>
    /// Draws the pose cached by SetUpBones, so it must be called after SetUpBones.
    /// </summary>
    public void Render()
    {
        Module1.glDisable(Module1.GL_LIGHTING);
        int boneC = m_boneList.Count;
        for (int i = 0; i < boneC; i++)
        {
            m_boneList[i].RenderStatic();

        }
        Module1.glEnable(Module1.GL_LIGHTING);
    }
    public virtual void FillBone(int index, AnimationInterface.IBone bone)
    {
        //not used.
        return;
    }
    public virtual AnimationInterface.IBone CreateBone()
    {
        Bone tBone = new Bone();
        m_boneList.Add(tBone);
        return tBone;
    }
    public virtual void Initialise(int count)
    {
        return;
    }
    /// <summary>
    /// Reads three consecutive floats from rotAng, so the pointer must cover at least three values
    /// and the index must name an existing bone.
    /// </summary>
    public unsafe virtual void AddBoneRotAngles(int aBoneIndex, float*rotAng)
    {
        m_boneList[aBoneIndex].SetStartRotation(*rotAng, *(rotAng + 1), *(rotAng + 2));
        return;
    }
    /// <summary>
    /// Copies the nine floats so the bone does not keep the native pointer, then switches the bone
    /// to matrix rotation.
    /// </summary>
    public unsafe virtual void AddBoneRotMatrix(int aBoneIndex, float* rotMatrix)
    {
        float[] rot = new float[9];
        for (int i = 0; i < 9; i++)
            rot[i] = rotMatrix[i];
        this.m_boneList[aBoneIndex].m_RotationMatrix = rot;
        this.m_boneList[aBoneIndex].startRotIsMatrix = true;
    }
    public unsafe virtual void AddBonePos(int aBoneIndex, float* pos)
    {
        m_boneList[aBoneIndex].SetStartPosition(*pos, *(pos + 1), *(pos + 2));
        return;
    }
    public virtual void InitRotKeys(int aBoneIndex, int numKeys)
    {
        // numKeys is not used: the list is replaced with an empty one, and AddRotKey then appends
        // keys.
        m_boneList[aBoneIndex].CreateRotationKeyFrames(0);
    }
    public virtual void InitPosKeys(int aBoneIndex, int numKeys)
    {
        m_boneList[aBoneIndex].CreatePositionKeyFrames(0);
    }
    public virtual void AddRotKey(int aBoneIndex, int keyIndex, float t, float x, float y, float z)
    {
        // keyIndex is ignored, so a key's position in the list is its call order.
        m_boneList[aBoneIndex].AddRotKeyFrame(t, x, y, z);
    }
    public virtual void AddPosKey(int aBoneIndex, int keyIndex, float t, float x, float y, float z)
    {
        m_boneList[aBoneIndex].AddPosKeyFrame(t, x, y, z);
    }
    public virtual AnimationInterface.IBone GetBone(int aBoneIndex)
    {
        AnimationInterface.IBone tBone;
        // An out-of-range index, such as -1 or BoneCount, returns null instead of throwing; the
        // non-short-circuit & evaluates both comparisons, which has no side effects.
        if (aBoneIndex >=0 & aBoneIndex < m_boneList.Count)
            tBone = m_boneList[aBoneIndex] ;
        else
            tBone = null ;
        return tBone;
    }
    /// <summary>
    /// Returns the first bone whose Name equals the argument by ordinal string comparison, or null
    /// if none does; when names repeat, later bones with that name cannot be reached here.
    /// </summary>
    public virtual AnimationInterface.IBone GetBoneByName(string aBoneName)
    {
        int boneCount;
        AnimationInterface.IBone tempBone;
        for(boneCount=0; boneCount < this.m_boneList.Count;boneCount++)
        {
            if (m_boneList[boneCount].Name == aBoneName)
            {
                tempBone = this.m_boneList[boneCount];
                
                return tempBone;
                
            }

        
        }

        return null;
    }
    public unsafe virtual void* GetBoneByName(sbyte* boneName)
    {
        return null;
    }
    public virtual void SetUpBones()
    {

        // Linking must come before SetUp, because SetUp reads Parent to chain matrices; bones are
        // then set up in list order, and SetUp recurses to parents that come later in the list.
        this.LinkBones();

        for (int i = 0; i < m_boneList.Count; i++)
        {
            m_boneList[i].SetUp();
        }
    }
    public int BoneCount
    {
        get { return this.m_boneList.Count; }
    
    }
    
    public virtual float AnimationTime { get { return m_animTime; } set { m_animTime = value; } }
    /// <summary>
    /// Gives each named bone the first bone whose Name equals its ParentName; a bone with no name
    /// or no match keeps its current Parent, which stays null for roots. It returns false on an
    /// empty list.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    private bool LinkBones()
    {
        if (m_boneList == null)
            return false;

        if (m_boneList.Count < 1)
            return false;

        for (int i = 0; i < m_boneList.Count; i++)
        {
            if (!String.IsNullOrEmpty(m_boneList[i].Name))
            {

                for (int j = 0; j < m_boneList.Count; j++)
                {
                    if (!String.IsNullOrEmpty(m_boneList[j].Name) && m_boneList[j].Name.Equals(m_boneList[i].ParentName))
                    {
                        m_boneList[i].Parent = m_boneList[j];
                        break;
                    }
                }
            }

        }

        bLinked = true;
        return true;
    }


    /// <summary>
    /// In list order, builds each bone's relative matrix from its local rotation and translation. A
    /// root's ABSMatrix becomes that relative matrix object, and a child's becomes the parent's
    /// ABSMatrix post-multiplied by the child's relative matrix.
    /// </summary>
    private void setupBones2()
    {
        Bone bone = null, parentBone;
        int i;
        SMatrix absMatrix = null;

        this.LinkBones();	// Link the bones

        int boneCount = m_boneList.Count;	// iteration

        for (i = 0; i < boneCount; i++)
        {

            bone = m_boneList[i];
            bone.m_relative.setRotationRadians(bone.m_localRotation.X, bone.m_localRotation.Y, bone.m_localRotation.Z);

            bone.m_relative.setTranslation(bone.m_localTranslation.X, bone.m_localTranslation.Y, bone.m_localTranslation.Z);

            if (bone.m_parentRef != null)
            {
                parentBone = (Bone)bone.Parent;
                bone.ABSMatrix = parentBone.ABSMatrix;
                absMatrix = bone.ABSMatrix;
                absMatrix.postMultiply(bone.m_relative);
            }
            else
                bone.ABSMatrix = bone.m_relative;
        }
    }
}
