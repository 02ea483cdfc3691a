/*
 * Declares the skeleton and bone contracts an importer fills. Bones are created, then placed in
 * the skeleton by index, and found by index or name. Each bone gets a start position and rotation
 * plus timed position and rotation keys, whose arrays are sized per bone before keys are added.
 */
namespace AnimationInterface
{
    // Skeleton interface (C#): what a plug-in fills through IModel.CreateSkeleton().
    public unsafe interface ISkeleton
    {
        void Initialise(int count);
        IBone CreateBone();
        void FillBone(int index, IBone bone);
        IBone GetBone(int aBoneIndex);
        IBone GetBoneByName(string aBoneName);
        /// <summary>
        /// These three take raw float pointers, which is why the interface is unsafe; callers must
        /// pass pinned or stack memory.
        /// </summary>
        void AddBonePos(int aBoneIndex, float* pos);
        void AddBoneRotAngles(int aBoneIndex, float* rotAng);
        void AddBoneRotMatrix(int aBoneIndex, float* rotMatrix);
        void InitPosKeys(int aBoneIndex, int numKeys);
        void InitRotKeys(int aBoneIndex, int numKeys);
        /// <summary>
        /// Each key carries its time t and three components, stored at keyIndex in the bone's
        /// position or rotation key list.
        /// </summary>
        void AddPosKey(int aBoneIndex, int keyIndex, float t, float x, float y, float z);
        void AddRotKey(int aBoneIndex, int keyIndex, float t, float x, float y, float z);
        void SetUpBones();
        float AnimationTime { get; set; }
    }

    // Bone interface (C#)
    public interface IBone
    {
        string Name { get; set; }
        string ParentName { get; set; }
        /// <summary>
        /// AddName and AddParentName sit beside the Name and ParentName properties as a second way
        /// to set the same kind of value.
        /// </summary>
        void AddName(string theBoneName);
        void AddParentName(string theParentName);
        void SetStartPosition(float x, float y, float z);
        void SetStartRotation(float x, float y, float z);
    }
}
