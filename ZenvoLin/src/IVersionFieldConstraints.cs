/*
 * Holds a native constraints object for version fields, derived from IFieldConstraints, and adds
 * no operations of its own. Its only work is lifetime: Dispose deletes the native object when this
 * wrapper owns it, zeroes the handle so later calls do nothing native, suppresses finalization and
 * then disposes the base.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {
    public class IVersionFieldConstraints : IFieldConstraints {
        private HandleRef swigCPtr;
        private bool swigCMemOwnDerived;

        /// <summary>
        /// The base always gets ownership of the upcast pointer. cMemoryOwn governs only whether
        /// this class deletes its own pointer.
        /// </summary>
        internal IVersionFieldConstraints(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IVersionFieldConstraints_SWIGSmartPtrUpcast(cPtr), true) {
            swigCMemOwnDerived = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(IVersionFieldConstraints obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        ~IVersionFieldConstraints() {
            Dispose();
        }

        public override void Dispose() {
            lock(this) {
                    if(swigCPtr.Handle != IntPtr.Zero) {
                            if(swigCMemOwnDerived) {
                                    swigCMemOwnDerived = false;
                                    ZenvoLinPINVOKE.delete_IVersionFieldConstraints(swigCPtr);
                                }
                            swigCPtr = new HandleRef(null, IntPtr.Zero);
                        }
                    GC.SuppressFinalize(this);
                    base.Dispose();
                }
        }
    }
}
