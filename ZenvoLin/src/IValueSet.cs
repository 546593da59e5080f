/*
 * Wraps a native value set built on IPersistent and exposes four things: its display name, a value
 * creator, a navigator and the list of top-level values. Each call passes the held native pointer
 * to ZenvoLinPINVOKE, then checks for a pending native exception and rethrows it before returning.
 * Disposal follows the same order as the other wrappers: delete the native object if owned, zero
 * the handle, suppress finalization, then dispose the base.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {
    public class IValueSet : IPersistent {
        private HandleRef swigCPtr;
        private bool swigCMemOwnDerived;

        internal IValueSet(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IValueSet_SWIGSmartPtrUpcast(cPtr), true) {
            swigCMemOwnDerived = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(IValueSet obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        ~IValueSet() {
            Dispose();
        }

        public override void Dispose() {
            lock(this) {
                    if(swigCPtr.Handle != IntPtr.Zero) {
                            if(swigCMemOwnDerived) {
                                    swigCMemOwnDerived = false;
                                    ZenvoLinPINVOKE.delete_IValueSet(swigCPtr);
                                }
                            swigCPtr = new HandleRef(null, IntPtr.Zero);
                        }
                    GC.SuppressFinalize(this);
                    base.Dispose();
                }
        }

        public virtual SyncString getDisplayName() {
                SyncString ret = new SyncString(ZenvoLinPINVOKE.IValueSet_getDisplayName(swigCPtr), true);
                if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
                return ret;
            }

        /// <summary>
        /// A zero pointer from native code becomes null rather than a wrapper. A non-zero result is
        /// wrapped with the ownership flag set to true, so the returned creator carries
        /// responsibility for that native object.
        /// </summary>
        public virtual ISetValueCreator getSetValueCreator() {
                IntPtr cPtr = ZenvoLinPINVOKE.IValueSet_getSetValueCreator(swigCPtr);
                ISetValueCreator ret = (cPtr == IntPtr.Zero) ? null : new ISetValueCreator(cPtr, true);
                if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
                return ret;
            }

        public virtual ISetNavigator getValueSetNavigator() {
                IntPtr cPtr = ZenvoLinPINVOKE.IValueSet_getValueSetNavigator(swigCPtr);
                // Follows the same pattern as getSetValueCreator: null for a zero pointer,
                // otherwise an owning wrapper.
                ISetNavigator ret = (cPtr == IntPtr.Zero) ? null : new ISetNavigator(cPtr, true);
                if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
                return ret;
            }

        /// <summary>
        /// This getter makes no zero-pointer check, unlike the creator and navigator getters. The
        /// list wrapper is built from whatever pointer native code returns, with ownership set.
        /// </summary>
        public virtual ISetValue_List getTopLevelValues() {
                ISetValue_List ret = new ISetValue_List(ZenvoLinPINVOKE.IValueSet_getTopLevelValues(swigCPtr), true);
                if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
                return ret;
            }
    }
}
