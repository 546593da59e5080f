/*
 * Wraps a native field that holds a version value, built on IField. getValue returns the current
 * value as an owning IVersion wrapper. getRWField returns a read-write field wrapper. Both return
 * null when native code gives back a zero pointer, and both rethrow any pending native exception
 * before returning.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {
    public class IVersionField : IField {
        private HandleRef swigCPtr;
        private bool swigCMemOwnDerived;

        internal IVersionField(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IVersionField_SWIGSmartPtrUpcast(cPtr), true) {
            swigCMemOwnDerived = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(IVersionField obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        ~IVersionField() {
            Dispose();
        }

        public override void Dispose() {
            lock(this) {
                    if(swigCPtr.Handle != IntPtr.Zero) {
                            if(swigCMemOwnDerived) {
                                    swigCMemOwnDerived = false;
                                    ZenvoLinPINVOKE.delete_IVersionField(swigCPtr);
                                }
                            swigCPtr = new HandleRef(null, IntPtr.Zero);
                        }
                    GC.SuppressFinalize(this);
                    base.Dispose();
                }
        }

        public virtual IVersion getValue() {
                IntPtr cPtr = ZenvoLinPINVOKE.IVersionField_getValue(swigCPtr);
                // The internal constructor is used here, so the result owns its native object and
                // registers no override delegates. Disposing the result deletes that native
                // version through IVersion.Dispose.
                IVersion ret = (cPtr == IntPtr.Zero) ? null : new IVersion(cPtr, true);
                if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
                return ret;
            }

        public virtual IVersionRWField getRWField() {
                IntPtr cPtr = ZenvoLinPINVOKE.IVersionField_getRWField(swigCPtr);
                // IVersionRWField derives from this class, so the returned object also offers
                // getValue as well as the write operations.
                IVersionRWField ret = (cPtr == IntPtr.Zero) ? null : new IVersionRWField(cPtr, true);
                if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
                return ret;
            }
    }
}
