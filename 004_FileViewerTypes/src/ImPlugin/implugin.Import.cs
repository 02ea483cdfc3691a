using System;
using GeometryInterface;

namespace ImPlugin
{
    // ImPlugin: the .im / .pm import that drives the chunk readers.
    public partial class ImPlugin
    {
        public virtual bool DoImport(string filePath, IModel model)
        {
            throw new NotImplementedException("issue 6: Import .im and .pm");
        }

        private unsafe bool ReadAttribInfoBlock(int* curChunkSize, IModel model)
        {
            throw new NotImplementedException("issue 6: Import .im and .pm");
        }
    }
}
