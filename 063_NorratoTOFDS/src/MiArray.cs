using System;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;

namespace Norrato.TOFDS
{
    [Serializable()]
    public partial class MiArray<T> : IDisposable, ISerializable
    {
        private unsafe byte *buffer;
        private Int32 size = 0;
        private bool disposed = false;

        unsafe private delegate T CastDelegate(byte *p);
        unsafe private delegate void CoerceDelegate(byte *p, T value);

        // Make sure all delegates being stored here are static methods. 
        //   Otherwise, if they are delegates to methods tied to instances, 
        //   setting the instance to null will not collect. 
        private static CastDelegate[] Casts;
        private static CoerceDelegate[] Coercions;

        public Int32 Length
        {
            get
            {
                return size;
            }
        }

        /// <summary>
        /// Starts with no buffer, so Length reports 0.
        /// </summary>
        public unsafe MiArray()
        {
            this.buffer = null;
            this.size = 0;
        }

        /// <summary>
        /// Called with true from Dispose(), which runs the full free path; any other caller gets
        /// only freeUnmanaged.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                free();
            }
            else
            {
                freeUnmanaged();
            }
        }

        public void Dispose()
        {
            Dispose(true); // _disposing
            // Dispose(true) has already run, so finalization is skipped for this instance.
            System.GC.SuppressFinalize(this);
        }
    }
}
