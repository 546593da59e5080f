/*
 * Extends the version field wrapper with writing. setValue passes a version to native code,
 * supportsNullValues returns an optional capability object, and getConstraints returns the field's
 * constraints wrapper. Each call rethrows any native exception left pending. The derived pointer
 * is owned separately from the base field's upcast pointer, and Dispose releases this class's
 * pointer before calling the base Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {
    public class IVersionRWField : IVersionField {
        private HandleRef swigCPtr;
        private bool swigCMemOwnDerived;

        internal IVersionRWField(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IVersionRWField_SWIGSmartPtrUpcast(cPtr), true) {
            swigCMemOwnDerived = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(IVersionRWField obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        ~IVersionRWField() {
            Dispose();
        }

        public override void Dispose() {
            lock(this) {
                    if(swigCPtr.Handle != IntPtr.Zero) {
                            if(swigCMemOwnDerived) {
                                    swigCMemOwnDerived = false;
                                    ZenvoLinPINVOKE.delete_IVersionRWField(swigCPtr);
                                }
                            swigCPtr = new HandleRef(null, IntPtr.Zero);
                        }
                    GC.SuppressFinalize(this);
                    base.Dispose();
                }
        }

        /// <summary>
        /// IVersion.getCPtr turns a null value into IntPtr.Zero. Whether native code accepts that
        /// value is decided there, and a rejection surfaces as the rethrown pending exception.
        /// </summary>
        public virtual void setValue(IVersion value) {
                ZenvoLinPINVOKE.IVersionRWField_setValue(swigCPtr, IVersion.getCPtr(value));
                if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
            }

        public virtual ICanSetToNull supportsNullValues() {
                IntPtr cPtr = ZenvoLinPINVOKE.IVersionRWField_supportsNullValues(swigCPtr);
                // A zero pointer yields null, so callers must check the result before using it.
                ICanSetToNull ret = (cPtr == IntPtr.Zero) ? null : new ICanSetToNull(cPtr, true);
                if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
                return ret;
            }

        public virtual IVersionFieldConstraints getConstraints() {
                IntPtr cPtr = ZenvoLinPINVOKE.IVersionRWField_getConstraints(swigCPtr);
                // Like the other getters, this returns null for a zero pointer and otherwise an
                // owning wrapper.
                IVersionFieldConstraints ret = (cPtr == IntPtr.Zero) ? null : new IVersionFieldConstraints(cPtr, true);
                if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
                return ret;
            }
    }
}
