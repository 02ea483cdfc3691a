/*
 * Finalizing an SAIDObject runs Release, which callers can also invoke directly.
 */
namespace SAID
{
    public unsafe class SAIDObject
    {
        public SAIDObject() 
        {
        }
        ~SAIDObject()
        {
            Release();
        }
        public void Release()
        {
        }
    }


}
