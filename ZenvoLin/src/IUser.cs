/*
 * Wraps a native user object so .NET code can read its username and email address. The constructor
 * gives an upcast copy of the native pointer to the IActor base and keeps its own pointer for the
 * two getters. After each native call, a getter rethrows any native exception left pending before
 * it returns its SyncString. Dispose frees the native object only when this wrapper owns it, then
 * lets the base release its own pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {
    public class IUser : IActor {
        private HandleRef swigCPtr;
        private bool swigCMemOwnDerived;

        /// <summary>
        /// The base is always handed ownership of the upcast pointer. cMemoryOwn decides only
        /// whether this class deletes its own pointer in Dispose.
        /// </summary>
        internal IUser(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IUser_SWIGSmartPtrUpcast(cPtr), true) {
            swigCMemOwnDerived = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(IUser obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        ~IUser() {
            Dispose();
        }

        public override void Dispose() {
            // The handle is zeroed under the lock, so a second Dispose, including the one the
            // finalizer runs, skips the native delete. The base is still told to dispose on every
            // call.
            lock(this) {
                    if(swigCPtr.Handle != IntPtr.Zero) {
                            if(swigCMemOwnDerived) {
                                    swigCMemOwnDerived = false;
                                    ZenvoLinPINVOKE.delete_IUser(swigCPtr);
                                }
                            swigCPtr = new HandleRef(null, IntPtr.Zero);
                        }
                    GC.SuppressFinalize(this);
                    base.Dispose();
                }
        }

        public virtual SyncString getUsername() {
                SyncString ret = new SyncString(ZenvoLinPINVOKE.IUser_getUsername(swigCPtr), true);
                if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
                return ret;
            }

        public virtual SyncString getEmailAddress() {
                SyncString ret = new SyncString(ZenvoLinPINVOKE.IUser_getEmailAddress(swigCPtr), true);
                if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
                return ret;
            }
    }
}
