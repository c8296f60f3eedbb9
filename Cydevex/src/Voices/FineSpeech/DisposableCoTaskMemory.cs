/*
 * Owns one block of COM task memory given as a pointer, and frees it with Marshal.FreeCoTaskMem at
 * most once, on Dispose or on finalization.
 */
using System;
using System.Runtime.InteropServices;

namespace Cydevex.Voices.FineSpeech
{
    public class DisposableCoTaskMemory : IDisposable
    {
        private bool disposedValue;

        public DisposableCoTaskMemory(IntPtr t)
        {
            Ptr = t;
        }

        public IntPtr Ptr { get; private set; }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                Marshal.FreeCoTaskMem(Ptr);
                // Zeroing Ptr and setting the flag stop a second Dispose, or the finalizer, from
                // freeing the same block again.
                Ptr = IntPtr.Zero;

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~DisposableCoTaskMemory()
        {
            Dispose(false);
        }
    }
}
