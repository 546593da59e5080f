/*
 * Wraps a native behaviour-consultant object so managed code can ask which behaviours an item,
 * account, item stream, location or view supports. Each query passes the stored native handle and
 * the argument's handle to a matching ZenvoLinPINVOKE entry point. It then checks
 * ZenvoLinPINVOKE.SWIGPendingException and rethrows any error the native side left pending.
 * Results come back as plain bools, as wrapper objects that own their native pointer, or through a
 * ref parameter filled in a finally block. Every query shares the handle in swigCPtr, and Dispose
 * zeroes that handle whether it is called directly or from the finalizer.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Managed handle to a native behaviour consultant. Each query forwards to ZenvoLinPINVOKE and wraps
/// the returned pointer, and the wrappers created here own their native objects.
/// </summary>
public class IBehaviorConsultant : IDisposable {
  /// <summary>
  /// Pairs the native pointer with this wrapper. HandleRef keeps the wrapper reachable until each
  /// platform-invoke call that receives it returns, so the finalizer cannot delete the native
  /// object while a query is still running.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when Dispose must delete the native object. It is cleared just before the delete, so the
  /// delete runs at most once for this wrapper.
  /// </summary>
  private bool swigCMemOwnBase;

  /// <summary>
  /// Internal, so only code in this assembly can turn a raw pointer into a consultant. Passing
  /// cMemoryOwn as false makes Dispose drop the pointer without deleting the native object, which
  /// suits a consultant whose lifetime is managed elsewhere.
  /// </summary>
  internal IBehaviorConsultant(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Static so callers can pass a null wrapper. Null maps to a HandleRef holding IntPtr.Zero.
  /// Otherwise the stored handle is returned as is, including a handle that Dispose has already
  /// zeroed.
  /// </summary>
  internal static HandleRef getCPtr(IBehaviorConsultant obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was never called, because Dispose suppresses finalization. It goes
  /// through the same path, so an owned native object is still deleted.
  /// </summary>
  ~IBehaviorConsultant() {
    Dispose();
  }

  /// <summary>
  /// Locks on the wrapper so two threads, or a thread and the finalizer, cannot both delete the
  /// native object. For example, the first call on an owned, non-zero pointer deletes it and zeroes
  /// the handle. A second call then finds IntPtr.Zero, skips the release and only suppresses
  /// finalization again.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          // The flag is cleared before the native delete. If the delete throws, the handle stays
          // non-zero but a later call will only zero it and will not attempt a second delete.
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_IBehaviorConsultant(swigCPtr);
        }
        // Zeroing the handle turns later calls to this method into no-ops. It also makes getCPtr
        // return a zero handle for this wrapper from now on.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Called whether or not anything was released, so a wrapper that has been disposed
      // explicitly never reaches the finalizer.
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Takes no argument and asks about the consultant itself. The wrapper is built before the
  /// pending-error check. If an error is pending, it is thrown and the new owning wrapper is left
  /// for its finalizer to release.
  /// </summary>
  public virtual SupportsHermesConfigManager supportsHermesConfigManager() {
    SupportsHermesConfigManager ret = new SupportsHermesConfigManager(ZenvoLinPINVOKE.IBehaviorConsultant_supportsHermesConfigManager(swigCPtr), true);
    // Errors raised on the native side do not cross the call boundary. They are recorded as
    // pending and rethrown here, after the call has returned.
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Two-result form: it returns the native bool, and any behaviour object the native side produced
  /// comes back through outBehavior. Whatever the caller held in outBehavior is replaced by this
  /// method, not disposed.
  /// </summary>
  public virtual bool supportsCanBeLocation(IItem originalItem, ref ICanBeLocation outBehavior) { 
		// Starts at zero, so if native code writes nothing the finally block produces null instead
		// of wrapping a leftover value.
		IntPtr outBehavior_ = IntPtr.Zero;
		try {
    bool ret = ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanBeLocation__SWIG_0(swigCPtr, IItem.getCPtr(originalItem), ref outBehavior_);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
		} finally {
			// Runs even when a pending error is thrown, so a pointer written before the failure is
			// still wrapped and owned rather than lost. For example, if native code returns false
			// and leaves the pointer at zero, outBehavior becomes null. If it writes a non-zero
			// pointer, outBehavior becomes a new owning ICanBeLocation.
			outBehavior = (outBehavior_ == IntPtr.Zero) ? null : new ICanBeLocation(outBehavior_, true);
		}
  }

  /// <summary>
  /// Single-result overload of the same question, sent to the __SWIG_1 entry point. The returned
  /// pointer is wrapped with ownership and no zero check, unlike the ref form. So whenever no error
  /// is pending, the caller receives a SupportsCanBeLocation object that it is responsible for
  /// disposing.
  /// </summary>
  public virtual SupportsCanBeLocation supportsCanBeLocation(IItem originalItem) {
    SupportsCanBeLocation ret = new SupportsCanBeLocation(ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanBeLocation__SWIG_1(swigCPtr, IItem.getCPtr(originalItem)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns a plain bool, so nothing is allocated or owned. A null originalItem reaches native
  /// code as a zero handle through IItem.getCPtr.
  /// </summary>
  public virtual bool everSupportsCanBeLocation(IItem originalItem) {
    bool ret = ZenvoLinPINVOKE.IBehaviorConsultant_everSupportsCanBeLocation(swigCPtr, IItem.getCPtr(originalItem));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  /// <summary>
  /// Same ref pattern as supportsCanBeLocation, using ICanTakeOffline. The bool is the native
  /// answer, and after the call outBehavior holds either null or an owning wrapper, even when an
  /// error is rethrown.
  /// </summary>
  public virtual bool supportsCanTakeOffline(IItem originalItem, ref ICanTakeOffline outBehavior) { 
		IntPtr outBehavior_ = IntPtr.Zero;
		try {
    bool ret = ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanTakeOffline__SWIG_0(swigCPtr, IItem.getCPtr(originalItem), ref outBehavior_);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
		} finally {
			// outBehavior is overwritten here whether the try block returned or threw.
			outBehavior = (outBehavior_ == IntPtr.Zero) ? null : new ICanTakeOffline(outBehavior_, true);
		}
  }

  /// <summary>
  /// The compiler picks this overload or the ref overload from the argument list, and each maps to
  /// its own native entry point (__SWIG_1 here, __SWIG_0 above). Nothing is decided at run time.
  /// </summary>
  public virtual SupportsCanTakeOffline supportsCanTakeOffline(IItem originalItem) {
    SupportsCanTakeOffline ret = new SupportsCanTakeOffline(ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanTakeOffline__SWIG_1(swigCPtr, IItem.getCPtr(originalItem)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Bool-only query with no wrapper to dispose. The argument handle is taken from originalItem
  /// just as in the two supports overloads above.
  /// </summary>
  public virtual bool everSupportsCanTakeOffline(IItem originalItem) {
    bool ret = ZenvoLinPINVOKE.IBehaviorConsultant_everSupportsCanTakeOffline(swigCPtr, IItem.getCPtr(originalItem));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  /// <summary>
  /// Ref form for ICanHaveChildren. outBehavior_ starts at zero, and the finally block converts it
  /// into null or an owning wrapper.
  /// </summary>
  public virtual bool supportsCanHaveChildren(IItem originalItem, ref ICanHaveChildren outBehavior) { 
		IntPtr outBehavior_ = IntPtr.Zero;
		try {
    bool ret = ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanHaveChildren__SWIG_0(swigCPtr, IItem.getCPtr(originalItem), ref outBehavior_);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
		} finally {
			// An ICanHaveChildren built here owns the native object, so the caller must dispose it
			// once finished with it.
			outBehavior = (outBehavior_ == IntPtr.Zero) ? null : new ICanHaveChildren(outBehavior_, true);
		}
  }

  /// <summary>
  /// The returned SupportsCanHaveChildren owns its pointer and is created even if the pointer is
  /// zero, because no zero check is made.
  /// </summary>
  public virtual SupportsCanHaveChildren supportsCanHaveChildren(IItem originalItem) {
    SupportsCanHaveChildren ret = new SupportsCanHaveChildren(ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanHaveChildren__SWIG_1(swigCPtr, IItem.getCPtr(originalItem)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the native bool directly, and any pending native error is rethrown before the value is
  /// handed back.
  /// </summary>
  public virtual bool everSupportsCanHaveChildren(IItem originalItem) {
    bool ret = ZenvoLinPINVOKE.IBehaviorConsultant_everSupportsCanHaveChildren(swigCPtr, IItem.getCPtr(originalItem));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  /// <summary>
  /// Ref form for IHaveMetaData. The previous contents of outBehavior are discarded, not disposed.
  /// </summary>
  public virtual bool supportsHaveMetaData(IItem originalItem, ref IHaveMetaData outBehavior) { 
		IntPtr outBehavior_ = IntPtr.Zero;
		try {
    bool ret = ZenvoLinPINVOKE.IBehaviorConsultant_supportsHaveMetaData__SWIG_0(swigCPtr, IItem.getCPtr(originalItem), ref outBehavior_);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
		} finally {
			// Assigned in finally, so this runs before any rethrown pending error reaches the
			// caller.
			outBehavior = (outBehavior_ == IntPtr.Zero) ? null : new IHaveMetaData(outBehavior_, true);
		}
  }

  /// <summary>
  /// Single-result form. It wraps the pointer with ownership, then checks for a pending error.
  /// </summary>
  public virtual SupportsHaveMetaData supportsHaveMetaData(IItem originalItem) {
    SupportsHaveMetaData ret = new SupportsHaveMetaData(ZenvoLinPINVOKE.IBehaviorConsultant_supportsHaveMetaData__SWIG_1(swigCPtr, IItem.getCPtr(originalItem)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Bool-only counterpart, which allocates nothing on the managed side.
  /// </summary>
  public virtual bool everSupportsHaveMetaData(IItem originalItem) {
    bool ret = ZenvoLinPINVOKE.IBehaviorConsultant_everSupportsHaveMetaData(swigCPtr, IItem.getCPtr(originalItem));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  /// <summary>
  /// Ref form for ICanEditMetaData, which follows the same zero-initialise, call, check and
  /// wrap-in-finally order as the other ref queries.
  /// </summary>
  public virtual bool supportsCanEditMetaData(IItem originalItem, ref ICanEditMetaData outBehavior) { 
		IntPtr outBehavior_ = IntPtr.Zero;
		try {
    bool ret = ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanEditMetaData__SWIG_0(swigCPtr, IItem.getCPtr(originalItem), ref outBehavior_);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
		} finally {
			// A zero pointer becomes null here. Any other pointer becomes an owning
			// ICanEditMetaData.
			outBehavior = (outBehavior_ == IntPtr.Zero) ? null : new ICanEditMetaData(outBehavior_, true);
		}
  }

  /// <summary>
  /// Returns an owning SupportsCanEditMetaData built without a zero check.
  /// </summary>
  public virtual SupportsCanEditMetaData supportsCanEditMetaData(IItem originalItem) {
    SupportsCanEditMetaData ret = new SupportsCanEditMetaData(ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanEditMetaData__SWIG_1(swigCPtr, IItem.getCPtr(originalItem)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Bool-only query. A pending native error takes priority over the returned value.
  /// </summary>
  public virtual bool everSupportsCanEditMetaData(IItem originalItem) {
    bool ret = ZenvoLinPINVOKE.IBehaviorConsultant_everSupportsCanEditMetaData(swigCPtr, IItem.getCPtr(originalItem));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  /// <summary>
  /// Ref form for ICanOpen. The bool and outBehavior are separate results, so both must be checked.
  /// </summary>
  public virtual bool supportsCanOpen(IItem originalItem, ref ICanOpen outBehavior) { 
		IntPtr outBehavior_ = IntPtr.Zero;
		try {
    bool ret = ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanOpen__SWIG_0(swigCPtr, IItem.getCPtr(originalItem), ref outBehavior_);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
		} finally {
			// Ownership of the native pointer passes to the new ICanOpen, and the caller becomes
			// responsible for disposing it.
			outBehavior = (outBehavior_ == IntPtr.Zero) ? null : new ICanOpen(outBehavior_, true);
		}
  }

  /// <summary>
  /// Single-result overload that maps to the __SWIG_1 entry point.
  /// </summary>
  public virtual SupportsCanOpen supportsCanOpen(IItem originalItem) {
    SupportsCanOpen ret = new SupportsCanOpen(ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanOpen__SWIG_1(swigCPtr, IItem.getCPtr(originalItem)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Bool-only query with no managed allocation.
  /// </summary>
  public virtual bool everSupportsCanOpen(IItem originalItem) {
    bool ret = ZenvoLinPINVOKE.IBehaviorConsultant_everSupportsCanOpen(swigCPtr, IItem.getCPtr(originalItem));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  /// <summary>
  /// Ref form for ICanAddItemsTo, with the same ordering as the other ref queries.
  /// </summary>
  public virtual bool supportsCanAddItemsTo(IItem originalItem, ref ICanAddItemsTo outBehavior) { 
		IntPtr outBehavior_ = IntPtr.Zero;
		try {
    bool ret = ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanAddItemsTo__SWIG_0(swigCPtr, IItem.getCPtr(originalItem), ref outBehavior_);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
		} finally {
			// After the call, outBehavior is null exactly when the native side left the pointer at
			// zero.
			outBehavior = (outBehavior_ == IntPtr.Zero) ? null : new ICanAddItemsTo(outBehavior_, true);
		}
  }

  /// <summary>
  /// Returns an owning SupportsCanAddItemsTo with no zero check.
  /// </summary>
  public virtual SupportsCanAddItemsTo supportsCanAddItemsTo(IItem originalItem) {
    SupportsCanAddItemsTo ret = new SupportsCanAddItemsTo(ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanAddItemsTo__SWIG_1(swigCPtr, IItem.getCPtr(originalItem)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Bool-only query. A null originalItem becomes a zero handle.
  /// </summary>
  public virtual bool everSupportsCanAddItemsTo(IItem originalItem) {
    bool ret = ZenvoLinPINVOKE.IBehaviorConsultant_everSupportsCanAddItemsTo(swigCPtr, IItem.getCPtr(originalItem));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
  /// <summary>
  /// supportsCanRename has three overloads: this ref form (__SWIG_0), the IItem single-result form
  /// (__SWIG_1) and the IItemStream form further down (__SWIG_2).
  /// </summary>
  public virtual bool supportsCanRename(IItem originalItem, ref ICanRename outBehavior) { 
		IntPtr outBehavior_ = IntPtr.Zero;
		try {
    bool ret = ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanRename__SWIG_0(swigCPtr, IItem.getCPtr(originalItem), ref outBehavior_);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
		} finally {
			// Creates an owning ICanRename only for a non-zero pointer.
			outBehavior = (outBehavior_ == IntPtr.Zero) ? null : new ICanRename(outBehavior_, true);
		}
  }

  /// <summary>
  /// Single-result rename query for an item. It maps to __SWIG_1.
  /// </summary>
  public virtual SupportsCanRename supportsCanRename(IItem originalItem) {
    SupportsCanRename ret = new SupportsCanRename(ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanRename__SWIG_1(swigCPtr, IItem.getCPtr(originalItem)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Bool-only rename query, which returns nothing the caller must dispose.
  /// </summary>
  public virtual bool everSupportsCanRename(IItem originalItem) {
    bool ret = ZenvoLinPINVOKE.IBehaviorConsultant_everSupportsCanRename(swigCPtr, IItem.getCPtr(originalItem));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This behaviour has no ref overload, so its entry point carries no numbered suffix. The result
  /// is wrapped with ownership before the error check.
  /// </summary>
  public virtual SupportsCanHaveFileStats supportsCanHaveFileStats(IItem originalItem) {
    SupportsCanHaveFileStats ret = new SupportsCanHaveFileStats(ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanHaveFileStats(swigCPtr, IItem.getCPtr(originalItem)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Bool-only counterpart for file stats.
  /// </summary>
  public virtual bool everSupportsCanHaveFileStats(IItem originalItem) {
    bool ret = ZenvoLinPINVOKE.IBehaviorConsultant_everSupportsCanHaveFileStats(swigCPtr, IItem.getCPtr(originalItem));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns an owning wrapper. If an error is pending, the wrapper is dropped and the error is
  /// thrown.
  /// </summary>
  public virtual SupportsCanHaveModificationStats supportsCanHaveModificationStats(IItem originalItem) {
    SupportsCanHaveModificationStats ret = new SupportsCanHaveModificationStats(ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanHaveModificationStats(swigCPtr, IItem.getCPtr(originalItem)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Bool-only counterpart for modification stats.
  /// </summary>
  public virtual bool everSupportsCanHaveModificationStats(IItem originalItem) {
    bool ret = ZenvoLinPINVOKE.IBehaviorConsultant_everSupportsCanHaveModificationStats(swigCPtr, IItem.getCPtr(originalItem));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same wrap-then-check order as the other single-result queries.
  /// </summary>
  public virtual SupportsCanHaveUserModificationStats supportsCanHaveUserModificationStats(IItem originalItem) {
    SupportsCanHaveUserModificationStats ret = new SupportsCanHaveUserModificationStats(ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanHaveUserModificationStats(swigCPtr, IItem.getCPtr(originalItem)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Bool-only counterpart for user modification stats.
  /// </summary>
  public virtual bool everSupportsCanHaveUserModificationStats(IItem originalItem) {
    bool ret = ZenvoLinPINVOKE.IBehaviorConsultant_everSupportsCanHaveUserModificationStats(swigCPtr, IItem.getCPtr(originalItem));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns an owning SupportsCanBeRemoved.
  /// </summary>
  public virtual SupportsCanBeRemoved supportsCanBeRemoved(IItem originalItem) {
    SupportsCanBeRemoved ret = new SupportsCanBeRemoved(ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanBeRemoved(swigCPtr, IItem.getCPtr(originalItem)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Bool-only counterpart for removal.
  /// </summary>
  public virtual bool everSupportsCanBeRemoved(IItem originalItem) {
    bool ret = ZenvoLinPINVOKE.IBehaviorConsultant_everSupportsCanBeRemoved(swigCPtr, IItem.getCPtr(originalItem));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Single-result query with no ref or bool-only companion in this class.
  /// </summary>
  public virtual SupportsCanItemSync supportsCanItemSync(IItem originalItem) {
    SupportsCanItemSync ret = new SupportsCanItemSync(ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanItemSync(swigCPtr, IItem.getCPtr(originalItem)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Also single-result only. The returned wrapper owns its native pointer.
  /// </summary>
  public virtual SupportsCanItemRefreshSync supportsCanItemRefreshSync(IItem originalItem) {
    SupportsCanItemRefreshSync ret = new SupportsCanItemRefreshSync(ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanItemRefreshSync(swigCPtr, IItem.getCPtr(originalItem)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes an IAccount rather than an item, and converts it with IAccount.getCPtr, so a null
  /// account becomes a zero handle.
  /// </summary>
  public virtual SupportsCanRefreshSync supportsCanRefreshSync(IAccount account) {
    SupportsCanRefreshSync ret = new SupportsCanRefreshSync(ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanRefreshSync(swigCPtr, IAccount.getCPtr(account)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns an owning SupportsHaveTempId.
  /// </summary>
  public virtual SupportsHaveTempId supportsHaveTempId(IItem originalItem) {
    SupportsHaveTempId ret = new SupportsHaveTempId(ZenvoLinPINVOKE.IBehaviorConsultant_supportsHaveTempId(swigCPtr, IItem.getCPtr(originalItem)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// supportsHaveOrigin has four overloads, for IItem, IAccount, IItemStream and ILocation, sent to
  /// entry points __SWIG_0 to __SWIG_3. The compiler picks one from the argument's static type.
  /// </summary>
  public virtual SupportsHaveOrigin supportsHaveOrigin(IItem originalItem) {
    SupportsHaveOrigin ret = new SupportsHaveOrigin(ZenvoLinPINVOKE.IBehaviorConsultant_supportsHaveOrigin__SWIG_0(swigCPtr, IItem.getCPtr(originalItem)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Account overload, which maps to __SWIG_1.
  /// </summary>
  public virtual SupportsHaveOrigin supportsHaveOrigin(IAccount account) {
    SupportsHaveOrigin ret = new SupportsHaveOrigin(ZenvoLinPINVOKE.IBehaviorConsultant_supportsHaveOrigin__SWIG_1(swigCPtr, IAccount.getCPtr(account)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Item-stream overload, which maps to __SWIG_2.
  /// </summary>
  public virtual SupportsHaveOrigin supportsHaveOrigin(IItemStream itemStream) {
    SupportsHaveOrigin ret = new SupportsHaveOrigin(ZenvoLinPINVOKE.IBehaviorConsultant_supportsHaveOrigin__SWIG_2(swigCPtr, IItemStream.getCPtr(itemStream)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Location overload, which maps to __SWIG_3.
  /// </summary>
  public virtual SupportsHaveOrigin supportsHaveOrigin(ILocation location) {
    SupportsHaveOrigin ret = new SupportsHaveOrigin(ZenvoLinPINVOKE.IBehaviorConsultant_supportsHaveOrigin__SWIG_3(swigCPtr, ILocation.getCPtr(location)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The method name says CheckOut but it returns SupportsCanBeCheckedOut. The entry point follows
  /// the method name.
  /// </summary>
  public virtual SupportsCanBeCheckedOut supportsCheckOut(IItem originalItem) {
    SupportsCanBeCheckedOut ret = new SupportsCanBeCheckedOut(ZenvoLinPINVOKE.IBehaviorConsultant_supportsCheckOut(swigCPtr, IItem.getCPtr(originalItem)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns an owning wrapper, built before the pending-error check.
  /// </summary>
  public virtual SupportsCanBeViewedAsWebPage supportsCanBeViewedAsWebPage(IItem originalItem) {
    SupportsCanBeViewedAsWebPage ret = new SupportsCanBeViewedAsWebPage(ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanBeViewedAsWebPage(swigCPtr, IItem.getCPtr(originalItem)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns an owning SupportsCanBeShared.
  /// </summary>
  public virtual SupportsCanBeShared supportsCanBeShared(IItem originalItem) {
    SupportsCanBeShared ret = new SupportsCanBeShared(ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanBeShared(swigCPtr, IItem.getCPtr(originalItem)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns an owning SupportsCanBeSharedAsURI.
  /// </summary>
  public virtual SupportsCanBeSharedAsURI supportsCanBeSharedAsURI(IItem originalItem) {
    SupportsCanBeSharedAsURI ret = new SupportsCanBeSharedAsURI(ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanBeSharedAsURI(swigCPtr, IItem.getCPtr(originalItem)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns an owning SupportsHaveSyncStatus.
  /// </summary>
  public virtual SupportsHaveSyncStatus supportsHaveSyncStatus(IItem originalItem) {
    SupportsHaveSyncStatus ret = new SupportsHaveSyncStatus(ZenvoLinPINVOKE.IBehaviorConsultant_supportsHaveSyncStatus(swigCPtr, IItem.getCPtr(originalItem)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns an owning SupportsHaveAggregatedSyncStatus.
  /// </summary>
  public virtual SupportsHaveAggregatedSyncStatus supportsHaveAggregatedSyncStatus(IItem originalItem) {
    SupportsHaveAggregatedSyncStatus ret = new SupportsHaveAggregatedSyncStatus(ZenvoLinPINVOKE.IBehaviorConsultant_supportsHaveAggregatedSyncStatus(swigCPtr, IItem.getCPtr(originalItem)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns an owning SupportsHaveEmailProperties.
  /// </summary>
  public virtual SupportsHaveEmailProperties supportsHaveEmailProperties(IItem originalItem) {
    SupportsHaveEmailProperties ret = new SupportsHaveEmailProperties(ZenvoLinPINVOKE.IBehaviorConsultant_supportsHaveEmailProperties(swigCPtr, IItem.getCPtr(originalItem)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns an owning SupportsCanSetReadStatus.
  /// </summary>
  public virtual SupportsCanSetReadStatus supportsCanSetReadStatus(IItem originalItem) {
    SupportsCanSetReadStatus ret = new SupportsCanSetReadStatus(ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanSetReadStatus(swigCPtr, IItem.getCPtr(originalItem)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Item overload (__SWIG_0). The IItemStream overload further down uses __SWIG_1 and returns the
  /// same wrapper type.
  /// </summary>
  public virtual SupportsCanHaveConfiguredPolicies supportsHaveConfiguredPolicies(IItem originalItem) {
    SupportsCanHaveConfiguredPolicies ret = new SupportsCanHaveConfiguredPolicies(ZenvoLinPINVOKE.IBehaviorConsultant_supportsHaveConfiguredPolicies__SWIG_0(swigCPtr, IItem.getCPtr(originalItem)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns an owning SupportsCanHaveOwner.
  /// </summary>
  public virtual SupportsCanHaveOwner supportsCanHaveOwner(IItem originalItem) {
    SupportsCanHaveOwner ret = new SupportsCanHaveOwner(ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanHaveOwner(swigCPtr, IItem.getCPtr(originalItem)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The method name says HaveUserStats while the returned type is SupportsUserStats.
  /// </summary>
  public virtual SupportsUserStats supportsHaveUserStats(IItem originalItem) {
    SupportsUserStats ret = new SupportsUserStats(ZenvoLinPINVOKE.IBehaviorConsultant_supportsHaveUserStats(swigCPtr, IItem.getCPtr(originalItem)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The method name says HaveGroupStats while the returned type is SupportsGroupStats.
  /// </summary>
  public virtual SupportsGroupStats supportsHaveGroupStats(IItem originalItem) {
    SupportsGroupStats ret = new SupportsGroupStats(ZenvoLinPINVOKE.IBehaviorConsultant_supportsHaveGroupStats(swigCPtr, IItem.getCPtr(originalItem)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns an owning SupportsHavePredefinedViews.
  /// </summary>
  public virtual SupportsHavePredefinedViews supportsHavePredefinedViews(IItem originalItem) {
    SupportsHavePredefinedViews ret = new SupportsHavePredefinedViews(ZenvoLinPINVOKE.IBehaviorConsultant_supportsHavePredefinedViews(swigCPtr, IItem.getCPtr(originalItem)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Stream overload of the rename query (__SWIG_2). It returns the same SupportsCanRename type as
  /// the item overload.
  /// </summary>
  public virtual SupportsCanRename supportsCanRename(IItemStream stream) {
    SupportsCanRename ret = new SupportsCanRename(ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanRename__SWIG_2(swigCPtr, IItemStream.getCPtr(stream)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Stream overload (__SWIG_1) of the configured-policies query.
  /// </summary>
  public virtual SupportsCanHaveConfiguredPolicies supportsHaveConfiguredPolicies(IItemStream stream) {
    SupportsCanHaveConfiguredPolicies ret = new SupportsCanHaveConfiguredPolicies(ZenvoLinPINVOKE.IBehaviorConsultant_supportsHaveConfiguredPolicies__SWIG_1(swigCPtr, IItemStream.getCPtr(stream)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Queries from here to supportsCanHaveSyncToken take an IItemStream, converted with
  /// IItemStream.getCPtr.
  /// </summary>
  public virtual SupportsCanAddLocationsTo supportsCanAddLocationsTo(IItemStream stream) {
    SupportsCanAddLocationsTo ret = new SupportsCanAddLocationsTo(ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanAddLocationsTo(swigCPtr, IItemStream.getCPtr(stream)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns an owning SupportsCanRemoveLocationsFrom.
  /// </summary>
  public virtual SupportsCanRemoveLocationsFrom supportsCanRemoveLocationsFrom(IItemStream stream) {
    SupportsCanRemoveLocationsFrom ret = new SupportsCanRemoveLocationsFrom(ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanRemoveLocationsFrom(swigCPtr, IItemStream.getCPtr(stream)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns an owning SupportsCanHaveSyncToken.
  /// </summary>
  public virtual SupportsCanHaveSyncToken supportsCanHaveSyncToken(IItemStream stream) {
    SupportsCanHaveSyncToken ret = new SupportsCanHaveSyncToken(ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanHaveSyncToken(swigCPtr, IItemStream.getCPtr(stream)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Queries from here to supportsCanSelectViewForOffline take an ILocation, converted with
  /// ILocation.getCPtr, so a null location becomes a zero handle.
  /// </summary>
  public virtual SupportsCanTakeMetadataOffline supportsCanTakeMetadataOffline(ILocation location) {
    SupportsCanTakeMetadataOffline ret = new SupportsCanTakeMetadataOffline(ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanTakeMetadataOffline(swigCPtr, ILocation.getCPtr(location)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns an owning SupportsCanTakeFilesOffline.
  /// </summary>
  public virtual SupportsCanTakeFilesOffline supportsCanTakeFilesOffline(ILocation location) {
    SupportsCanTakeFilesOffline ret = new SupportsCanTakeFilesOffline(ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanTakeFilesOffline(swigCPtr, ILocation.getCPtr(location)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The method name uses the singular View while the returned type uses the plural Views.
  /// </summary>
  public virtual SupportsCanSelectViewsForOffline supportsCanSelectViewForOffline(ILocation location) {
    SupportsCanSelectViewsForOffline ret = new SupportsCanSelectViewsForOffline(ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanSelectViewForOffline(swigCPtr, ILocation.getCPtr(location)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes an IView and converts it with IView.getCPtr before the call.
  /// </summary>
  public virtual SupportsCanSetQuery supportsCanSetQuery(IView view) {
    SupportsCanSetQuery ret = new SupportsCanSetQuery(ZenvoLinPINVOKE.IBehaviorConsultant_supportsCanSetQuery(swigCPtr, IView.getCPtr(view)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Unlike the supports queries, this one checks for a zero pointer and returns null in that case,
  /// so callers must test the result. A non-zero pointer becomes an owning wrapper, and the
  /// pending-error check still follows the wrapping.
  /// </summary>
  public virtual ICanEditMetaDataBatch createCanEditMetaDataBatch() {
    IntPtr cPtr = ZenvoLinPINVOKE.IBehaviorConsultant_createCanEditMetaDataBatch(swigCPtr);
    ICanEditMetaDataBatch ret = (cPtr == IntPtr.Zero) ? null : new ICanEditMetaDataBatch(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
