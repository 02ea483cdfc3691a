/*
 * Defines CImageData, a plain record of an image's byte size, dimensions, mip count and pixels,
 * and ObjectPool, which moves objects between an active list and a free queue.
 */
using System.Collections;
using System.Collections.Generic;

using OpenTK;
using OpenTK.Platform;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using System.Drawing.Imaging;
using FileViewer;

namespace FileViewerTypes
{
    public class CImageData
    {
        public int imageSize = 0;
        public int width = 0;
        public int height = 0;
        public int mipmapcount = 1;
        public byte[] imageData = null;
    }

    public class ObjectPool
    {
        public ObjectPool()
        {
            freeList = new Queue();
            activeList = new ArrayList();
        }

        /// <summary>
        /// ArrayList.Remove ignores absent items, so an object never taken from the pool still
        /// lands in the free queue, and returning it twice queues it twice.
        /// </summary>
        public void PutObject(object o)
        {
            // Put object back onto the free list
            freeList.Enqueue(o);

            // Remove object from the active list
            activeList.Remove(o);
        }


        protected Queue freeList;
        protected ArrayList activeList;
    }

}
