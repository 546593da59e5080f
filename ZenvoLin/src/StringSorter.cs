/*
 * Wraps a native object that compares and searches SyncString values, with case handling fixed
 * when constructed. compare, find and rfind each pass this handle plus the two strings' handles to
 * one native function. Each rethrows any pending native error before returning the raw native
 * result. The overloads without startOffset call separate native entry points rather than
 * supplying a default here.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class StringSorter : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal StringSorter(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(StringSorter obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~StringSorter() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Deletes the native object only while owned. The handle is cleared either way, so later calls
  /// pass zero.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_StringSorter(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The enum travels as int, so CaseInsensitive is sent as 0 and CaseSensitive as 1.
  /// </summary>
  public StringSorter(StringSorter.CaseSensitivity caseSensitive) : this(ZenvoLinPINVOKE.new_StringSorter__SWIG_0((int)caseSensitive), true) {
  }

  /// <summary>
  /// The native side picks the case handling here. This wrapper passes no value.
  /// </summary>
  public StringSorter() : this(ZenvoLinPINVOKE.new_StringSorter__SWIG_1(), true) {
  }

  /// <summary>
  /// Returns the native comparison result unchanged.
  /// </summary>
  public int compare(SyncString one, SyncString two) {
    int ret = ZenvoLinPINVOKE.StringSorter_compare(swigCPtr, SyncString.getCPtr(one), SyncString.getCPtr(two));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Search starts at startOffset. The unsigned result is returned as the native side produced it.
  /// </summary>
  public uint find(SyncString searchIn, SyncString searchFor, uint startOffset) {
    uint ret = ZenvoLinPINVOKE.StringSorter_find__SWIG_0(swigCPtr, SyncString.getCPtr(searchIn), SyncString.getCPtr(searchFor), startOffset);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint find(SyncString searchIn, SyncString searchFor) {
    uint ret = ZenvoLinPINVOKE.StringSorter_find__SWIG_1(swigCPtr, SyncString.getCPtr(searchIn), SyncString.getCPtr(searchFor));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Backward counterpart of find, taking the same arguments.
  /// </summary>
  public uint rfind(SyncString searchIn, SyncString searchFor, uint startOffset) {
    uint ret = ZenvoLinPINVOKE.StringSorter_rfind__SWIG_0(swigCPtr, SyncString.getCPtr(searchIn), SyncString.getCPtr(searchFor), startOffset);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint rfind(SyncString searchIn, SyncString searchFor) {
    uint ret = ZenvoLinPINVOKE.StringSorter_rfind__SWIG_1(swigCPtr, SyncString.getCPtr(searchIn), SyncString.getCPtr(searchFor));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Member order sets the int values sent to the native constructor, so reordering changes what it
  /// receives.
  /// </summary>
  public enum CaseSensitivity {
    CaseInsensitive,
    CaseSensitive
  }
}
}
