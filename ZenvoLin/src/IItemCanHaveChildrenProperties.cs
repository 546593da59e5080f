/*
 * Wraps a native object in a managed class layered over IItemCanHaveChildrenPropertyExtensions, so
 * one instance holds two native handles: its own pointer and an upcast pointer handed to the base.
 * Disposal runs the derived part first and then the base, each guarded by its own ownership flag.
 * The static IsAvailable and IsEverSupported getters query native code on each read and return a
 * fresh IItemBooleanProperty, or null when native code returns a zero pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IItemCanHaveChildrenProperties : IItemCanHaveChildrenPropertyExtensions {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base always gets ownership true for the upcast pointer, so that handle is released even
  /// when cMemoryOwn is false; cMemoryOwn only decides whether this class deletes cPtr.
  /// </summary>
  internal IItemCanHaveChildrenProperties(IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemCanHaveChildrenProperties_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemCanHaveChildrenProperties obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemCanHaveChildrenProperties() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          ZenvoLinPINVOKE.delete_IItemCanHaveChildrenProperties(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public static IItemBooleanProperty IsAvailable {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.IItemCanHaveChildrenProperties_IsAvailable_get();
      IItemBooleanProperty ret = (cPtr == IntPtr.Zero) ? null : new IItemBooleanProperty(cPtr, true);       
      return ret;
    } 
  }

  public static IItemBooleanProperty IsEverSupported {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.IItemCanHaveChildrenProperties_IsEverSupported_get();
      IItemBooleanProperty ret = (cPtr == IntPtr.Zero) ? null : new IItemBooleanProperty(cPtr, true);       
      return ret;
    } 
  }

  public IItemCanHaveChildrenProperties() : this(ZenvoLinPINVOKE.new_IItemCanHaveChildrenProperties(), true) {
  }

}

}
