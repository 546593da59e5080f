/*
 * Wraps a native holder of behaviour-property descriptors and exposes several of them as static
 * properties. Every getter asks native code afresh and builds a new wrapper, so repeated reads
 * return distinct objects. The wrapper owns the result for four of the properties, while
 * CanAddItemsTo is wrapped without ownership. Instances follow the owned-or-borrowed pattern and
 * delete the native object only when they own it.
 */
namespace ZenvoLin {
using System;
using System.Runtime.InteropServices;

public class IItemBehaviorProperties : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal IItemBehaviorProperties(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemBehaviorProperties obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemBehaviorProperties() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The disposing flag is not consulted, so the finalizer and Dispose take the same path.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IItemBehaviorProperties(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Static, so neither an instance nor a handle is needed. The new wrapper owns what the getter
  /// returns and frees it on Dispose. A zero pointer gives null.
  /// </summary>
  public static IItemCanHaveChildrenProperties CanHaveChildren {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.IItemBehaviorProperties_CanHaveChildren_get();
      IItemCanHaveChildrenProperties ret = (cPtr == IntPtr.Zero) ? null : new IItemCanHaveChildrenProperties(cPtr, true);
      return ret;
    } 
  }

  /// <summary>
  /// Unlike the other getters, this one passes false for ownership when it builds the wrapper. A
  /// zero pointer still gives null.
  /// </summary>
  public static SWIGTYPE_p_SmartPtrT_Galsarel__Sync__IBehaviorPropertyT_Galsarel__Sync__ICanAddItemsTo_Galsarel__Sync__IItem_t_const_t CanAddItemsTo {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.IItemBehaviorProperties_CanAddItemsTo_get();
      SWIGTYPE_p_SmartPtrT_Galsarel__Sync__IBehaviorPropertyT_Galsarel__Sync__ICanAddItemsTo_Galsarel__Sync__IItem_t_const_t ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_SmartPtrT_Galsarel__Sync__IBehaviorPropertyT_Galsarel__Sync__ICanAddItemsTo_Galsarel__Sync__IItem_t_const_t(cPtr, false);
      return ret;
    } 
  }

  /// <summary>
  /// Each read returns a separate owning wrapper, so every result needs its own disposal.
  /// </summary>
  public static IItemCanHaveFileStatsProperties CanHaveFileStats {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.IItemBehaviorProperties_CanHaveFileStats_get();
      IItemCanHaveFileStatsProperties ret = (cPtr == IntPtr.Zero) ? null : new IItemCanHaveFileStatsProperties(cPtr, true);
      return ret;
    } 
  }

  public static IItemCanHaveModificationStatsProperties CanHaveModificationStats {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.IItemBehaviorProperties_CanHaveModificationStats_get();
      IItemCanHaveModificationStatsProperties ret = (cPtr == IntPtr.Zero) ? null : new IItemCanHaveModificationStatsProperties(cPtr, true);
      return ret;
    } 
  }

  public static IItemCanHaveUserModificationStatsProperties CanHaveUserModificationStats {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.IItemBehaviorProperties_CanHaveUserModificationStats_get();
      IItemCanHaveUserModificationStatsProperties ret = (cPtr == IntPtr.Zero) ? null : new IItemCanHaveUserModificationStatsProperties(cPtr, true);
      return ret;
    } 
  }

  /// <summary>
  /// Creates a new native instance owned by this wrapper.
  /// </summary>
  public IItemBehaviorProperties() : this(ZenvoLinPINVOKE.new_IItemBehaviorProperties(), true) {
  }

}

}
