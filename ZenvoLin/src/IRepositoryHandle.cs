/*
 * Holds a pointer to a native repository handle, together with a flag that records whether this
 * wrapper owns it. It has no operations of its own. Its only uses are to be passed on as a handle
 * through getCPtr and to delete the native object at most once, either on Dispose or from the
 * finalizer.
 */
namespace ZenvoLin {
    using System;
    using System.Runtime.InteropServices;

    public class IRepositoryHandle : IDisposable {
        private HandleRef swigCPtr;
        private bool swigCMemOwnBase;

        internal IRepositoryHandle(IntPtr cPtr, bool cMemoryOwn) {
            swigCMemOwnBase = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(IRepositoryHandle obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        ~IRepositoryHandle() {
            Dispose();
        }

        public virtual void Dispose() {
            lock(this) {
                if (swigCPtr.Handle != IntPtr.Zero) {
                    if (swigCMemOwnBase) {
                        swigCMemOwnBase = false;
                        ZenvoLinPINVOKE.delete_IRepositoryHandle(swigCPtr);
                    }
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
                GC.SuppressFinalize(this);
            }
        }

    }
}
