/*
 * Wraps a native version object that carries major, minor, revision and build numbers, and lets
 * .NET subclasses supply those numbers to native code. The public constructor creates a new native
 * object owned by this wrapper, then connects callbacks. For each of five methods, reflection
 * checks whether a subclass overrides it, and only then a delegate forwarding to that override is
 * registered with native code. Wrappers built from an existing pointer through the internal
 * constructor skip this connection, so their getters only read the native values.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {
    public class IVersion : IPersistent {
        private HandleRef swigCPtr;
        private bool swigCMemOwnDerived;
        /// <summary>
        /// These delegates are kept in fields so they stay reachable for as long as native code may
        /// call them. Each one stays null when the matching method is not overridden by a subclass.
        /// </summary>
        private SwigDelegateIVersion_0 swigDelegate0;
        private SwigDelegateIVersion_1 swigDelegate1;
        private SwigDelegateIVersion_2 swigDelegate2;
        private SwigDelegateIVersion_3 swigDelegate3;
        private SwigDelegateIVersion_4 swigDelegate4;

        internal IVersion(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IVersion_SWIGSmartPtrUpcast(cPtr), true) {
            swigCMemOwnDerived = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(IVersion obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        ~IVersion() {
            Dispose();
        }

        public override void Dispose() {
            lock(this) {
                    if(swigCPtr.Handle != IntPtr.Zero) {
                            if(swigCMemOwnDerived) {
                                    swigCMemOwnDerived = false;
                                    ZenvoLinPINVOKE.delete_IVersion(swigCPtr);
                                }
                            swigCPtr = new HandleRef(null, IntPtr.Zero);
                        }
                    GC.SuppressFinalize(this);
                    base.Dispose();
                }
        }

        public virtual int getMajor() {
                int ret = ZenvoLinPINVOKE.IVersion_getMajor(swigCPtr);
                if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
                return ret;
            }

        public virtual int getMinor() {
                int ret = ZenvoLinPINVOKE.IVersion_getMinor(swigCPtr);
                if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
                return ret;
            }

        public virtual int getRevision() {
                int ret = ZenvoLinPINVOKE.IVersion_getRevision(swigCPtr);
                if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
                return ret;
            }

        public virtual int getBuild() {
                int ret = ZenvoLinPINVOKE.IVersion_getBuild(swigCPtr);
                if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
                return ret;
            }

        /// <summary>
        /// The order matters: the chained constructor must first create the native object and set
        /// swigCPtr, because SwigDirectorConnect passes that pointer to native code together with
        /// the delegates.
        /// </summary>
        public IVersion() : this(ZenvoLinPINVOKE.new_IVersion(), true) {
            SwigDirectorConnect();
        }

        private void SwigDirectorConnect() {
            // getId is not declared in this class, but it is checked and connected the same way as
            // the four version-number getters.
            if (SwigDerivedClassHasMethod("getId", swigMethodTypes0))
                swigDelegate0 = new SwigDelegateIVersion_0(SwigDirectorMethodgetId);
            if (SwigDerivedClassHasMethod("getMajor", swigMethodTypes1))
                swigDelegate1 = new SwigDelegateIVersion_1(SwigDirectorMethodgetMajor);
            if (SwigDerivedClassHasMethod("getMinor", swigMethodTypes2))
                swigDelegate2 = new SwigDelegateIVersion_2(SwigDirectorMethodgetMinor);
            if (SwigDerivedClassHasMethod("getRevision", swigMethodTypes3))
                swigDelegate3 = new SwigDelegateIVersion_3(SwigDirectorMethodgetRevision);
            if (SwigDerivedClassHasMethod("getBuild", swigMethodTypes4))
                swigDelegate4 = new SwigDelegateIVersion_4(SwigDirectorMethodgetBuild);
            ZenvoLinPINVOKE.IVersion_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4);
        }

        /// <summary>
        /// Looks up the instance method by name and exact parameter list on the runtime type. It
        /// returns true only when the method found is declared in a class derived from IVersion. A
        /// plain IVersion therefore connects no delegates. For example, a subclass that overrides
        /// only getMajor fills swigDelegate1 and leaves the other four null.
        /// </summary>
        private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
            System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
            bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(IVersion));
            return hasDerivedMethod;
        }

        /// <summary>
        /// Each forwarder calls the virtual method, so a native callback reaches the subclass
        /// override through virtual dispatch.
        /// </summary>
        private int SwigDirectorMethodgetId() {
            return getId();
        }

        private int SwigDirectorMethodgetMajor() {
            return getMajor();
        }

        private int SwigDirectorMethodgetMinor() {
            return getMinor();
        }

        private int SwigDirectorMethodgetRevision() {
            return getRevision();
        }

        private int SwigDirectorMethodgetBuild() {
            return getBuild();
        }

        public delegate int SwigDelegateIVersion_0();
        public delegate int SwigDelegateIVersion_1();
        public delegate int SwigDelegateIVersion_2();
        public delegate int SwigDelegateIVersion_3();
        public delegate int SwigDelegateIVersion_4();

        /// <summary>
        /// Each array is empty, which selects the parameterless overload during the reflection
        /// lookup.
        /// </summary>
        private static Type[] swigMethodTypes0 = new Type[] {  };
        private static Type[] swigMethodTypes1 = new Type[] {  };
        private static Type[] swigMethodTypes2 = new Type[] {  };
        private static Type[] swigMethodTypes3 = new Type[] {  };
        private static Type[] swigMethodTypes4 = new Type[] {  };
    }
}
