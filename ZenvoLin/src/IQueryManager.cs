/*
 * Wraps a native query manager held as a raw pointer and forwards each call to a matching
 * ZenvoLinPINVOKE entry point. Arguments are passed as their native handles through getCPtr. After
 * each native call, any exception that was recorded during the call is rethrown on the managed
 * side. Returned queries and item lists are new wrappers created with ownership set to true, so
 * disposing or finalizing them deletes their native objects. Dispose may run explicitly or from
 * the finalizer, and it deletes the native manager at most once.
 */
namespace ZenvoLin {
    using System;
    using System.Runtime.InteropServices;

    public class IQueryManager : IDisposable {
        /// <summary>
        /// Native pointer to the manager; the HandleRef also keeps this wrapper reachable while a
        /// native call that received it is still running.
        /// </summary>
        private HandleRef swigCPtr;
        /// <summary>
        /// True when this wrapper is responsible for deleting the native object; the internal
        /// constructor sets it from its caller.
        /// </summary>
        private bool swigCMemOwnBase;

        internal IQueryManager(IntPtr cPtr, bool cMemoryOwn) {
            swigCMemOwnBase = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(IQueryManager obj) {
            // A null wrapper becomes a zero handle, so the native side receives a null pointer
            // rather than a managed error.
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        ~IQueryManager() {
            Dispose();
        }

        public virtual void Dispose() {
            // The lock keeps an explicit Dispose and the finalizer from both reaching the delete.
            lock(this) {
                if (swigCPtr.Handle != IntPtr.Zero) {
                    if (swigCMemOwnBase) {
                        // The flag is cleared before the delete, so a second Dispose can never
                        // delete the same native object twice.
                        swigCMemOwnBase = false;
                        ZenvoLinPINVOKE.delete_IQueryManager(swigCPtr);
                    }
                    // The handle is zeroed even for non-owning wrappers, so a later Dispose skips
                    // this block.
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
                // Finalization is suppressed on every call, including when the handle was already
                // zero.
                GC.SuppressFinalize(this);
            }
        }

        virtual public IItemQuery createItemQuery(IItemQuerySort sort, IItemQueryFilter filter) {
            IntPtr cPtr = ZenvoLinPINVOKE.IQueryManager_createItemQuery__SWIG_0(swigCPtr, IItemQuerySort.getCPtr(sort), IItemQueryFilter.getCPtr(filter));
            // A zero pointer from native code gives null; any other pointer becomes a query that
            // owns its native object.
            IItemQuery ret = (cPtr == IntPtr.Zero) ? null : new IItemQuery(cPtr, true);
            // The check runs after the result is wrapped, so a native failure reaches the caller
            // as an exception and no value is returned.
            if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        /// <summary>
        /// Each argument combination calls its own native entry point instead of passing a null for
        /// the argument that is left out.
        /// </summary>
        virtual public IItemQuery createItemQuery(IItemQuerySort sort) {
            IntPtr cPtr = ZenvoLinPINVOKE.IQueryManager_createItemQuery__SWIG_1(swigCPtr, IItemQuerySort.getCPtr(sort));
            IItemQuery ret = (cPtr == IntPtr.Zero) ? null : new IItemQuery(cPtr, true);
            if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        virtual public IItemQuery createItemQuery(IItemQueryFilter filter) {
            IntPtr cPtr = ZenvoLinPINVOKE.IQueryManager_createItemQuery__SWIG_2(swigCPtr, IItemQueryFilter.getCPtr(filter));
            IItemQuery ret = (cPtr == IntPtr.Zero) ? null : new IItemQuery(cPtr, true);
            if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        virtual public IItem_List applyItemQuerySortAndFilter(IItem_List itemsToSort, IItemQuery itemQuery) {
            // Unlike createItemQuery, the returned pointer is wrapped without a zero check, so a
            // list wrapper is always built and owns its native list.
            IItem_List ret = new IItem_List(ZenvoLinPINVOKE.IQueryManager_applyItemQuerySortAndFilter(swigCPtr, IItem_List.getCPtr(itemsToSort), IItemQuery.getCPtr(itemQuery)), true);
            if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        virtual public IItem_List applyItemSortAndFilter(IItem_List itemsToSortAndFilter, IItemQuerySort sort, IItemQueryFilter filter) {
            IItem_List ret = new IItem_List(ZenvoLinPINVOKE.IQueryManager_applyItemSortAndFilter(swigCPtr, IItem_List.getCPtr(itemsToSortAndFilter), IItemQuerySort.getCPtr(sort), IItemQueryFilter.getCPtr(filter)), true);
            if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        virtual public IItem_List applyItemSort(IItem_List itemsToSort, IItemQuerySort sort) {
            IItem_List ret = new IItem_List(ZenvoLinPINVOKE.IQueryManager_applyItemSort(swigCPtr, IItem_List.getCPtr(itemsToSort), IItemQuerySort.getCPtr(sort)), true);
            if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        virtual public IItem_List applyItemFilter(IItem_List itemsToFilter, IItemQueryFilter filter) {
            IItem_List ret = new IItem_List(ZenvoLinPINVOKE.IQueryManager_applyItemFilter(swigCPtr, IItem_List.getCPtr(itemsToFilter), IItemQueryFilter.getCPtr(filter)), true);
            if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

    }
}
