/*
 * Base wrapper for a native object, exposing static getters that return property descriptors for a
 * file's name, extension and size. Each getter calls native code on every access and wraps a
 * non-zero result in an owning string or integer property object; a zero pointer yields null.
 * Dispose releases the native object once, when owned.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

public class IItemCanHaveFileStatsPropertyExtensions : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IItemCanHaveFileStatsPropertyExtensions(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IItemCanHaveFileStatsPropertyExtensions obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IItemCanHaveFileStatsPropertyExtensions() {
    Dispose();
  }

  /// <summary>
  /// Virtual so the derived properties class can release its own handle first and then chain here.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_IItemCanHaveFileStatsPropertyExtensions(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public static IItemStringProperty FileName {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.IItemCanHaveFileStatsPropertyExtensions_FileName_get();
      IItemStringProperty ret = (cPtr == IntPtr.Zero) ? null : new IItemStringProperty(cPtr, true);       
      return ret;
    } 
  }

  public static IItemStringProperty FileExtension {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.IItemCanHaveFileStatsPropertyExtensions_FileExtension_get();
      IItemStringProperty ret = (cPtr == IntPtr.Zero) ? null : new IItemStringProperty(cPtr, true);       
      return ret;
    } 
  }

  /// <summary>
  /// Unlike FileName and FileExtension, the size descriptor comes back as an IItemIntegerProperty.
  /// </summary>
  public static IItemIntegerProperty FileSize {
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.IItemCanHaveFileStatsPropertyExtensions_FileSize_get();
      IItemIntegerProperty ret = (cPtr == IntPtr.Zero) ? null : new IItemIntegerProperty(cPtr, true);       
      return ret;
    } 
  }

  /// <summary>
  /// Creates and owns a new native object.
  /// </summary>
  public IItemCanHaveFileStatsPropertyExtensions() : this(ZenvoLinPINVOKE.new_IItemCanHaveFileStatsPropertyExtensions(), true) {
  }

}

}
