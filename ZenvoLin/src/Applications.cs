/*
 * Wraps six native objects, reached through the ZenvoLinPINVOKE entry points, as disposable C#
 * classes that pair a bool flag with a capability object. Five of the classes also pair an
 * IPrepare object and offer everSupports, behavior and prepare methods. Every class keeps a native
 * handle plus an ownership flag; the owning wrapper deletes the native object once, on Dispose or
 * finalization, and then zeroes the handle. Property setters, property getters and the public
 * constructors that take arguments check ZenvoLinPINVOKE.SWIGPendingException after the native
 * call and rethrow any exception the native side recorded. The plain methods do not make that
 * check.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Holds a bool flag in first, an ICanSetReadStatus in second and an IPrepare in third, all read
/// and written on the native object. The everSupports, behavior and prepare methods fetch values
/// through their own native calls.
/// </summary>
public class SupportsCanSetReadStatus : IDisposable {
  /// <summary>
  /// HandleRef keeps this wrapper reachable for the length of each native call, so the finalizer
  /// cannot release the object while a call is still using it. After disposal the handle holds
  /// IntPtr.Zero.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// When true, this wrapper is responsible for deleting the native object. Dispose clears it
  /// before deleting, so no later pass can delete the same object twice.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Adopts a native pointer that already exists. Pass true for cMemoryOwn only when nothing else
  /// will free that pointer, because disposal then deletes it.
  /// </summary>
  internal SupportsCanSetReadStatus(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper becomes a zero handle, so the native side receives a null pointer. For example,
  /// a null behavior passed to the three-argument constructor reaches native code as IntPtr.Zero.
  /// </summary>
  internal static HandleRef getCPtr(SupportsCanSetReadStatus obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer runs the same release path with disposing set to false. A wrapper that was never
  /// disposed still frees an owned native object when it is collected.
  /// </summary>
  ~SupportsCanSetReadStatus() {
    Dispose(false);
  }

  /// <summary>
  /// Releases the native object first, then stops the finalizer from running the release a second
  /// time.
  /// </summary>
  public void Dispose() {
    Dispose(true)
;    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The lock keeps an explicit Dispose and the finalizer from releasing at the same moment. The
  /// zero-handle check makes repeated calls no-ops. The disposing argument is not consulted, so
  /// both paths behave alike.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanSetReadStatus(swigCPtr);
        }
        // The handle is reset even when this wrapper did not own the object, so later calls pass a
        // zero pointer rather than one another owner may have freed.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      // The bool goes straight to the native field, with no pending-exception check after it.
      ZenvoLinPINVOKE.SupportsCanSetReadStatus_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanSetReadStatus_first_get(swigCPtr);
      return ret;
    } 
  }

  public ICanSetReadStatus second {
    set {
      // The value is passed as its raw pointer, or zero for null. Any exception the native call
      // raised is then rethrown here.
      ZenvoLinPINVOKE.SupportsCanSetReadStatus_second_set(swigCPtr, ICanSetReadStatus.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanSetReadStatus_second_get(swigCPtr);
      // A zero pointer becomes null. Otherwise each read builds a new wrapper with its ownership
      // flag set to true, so two reads give two distinct C# objects.
      ICanSetReadStatus ret = (cPtr == IntPtr.Zero) ? null : new ICanSetReadStatus(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      // Same pattern as second: the pointer, or zero for null, is stored natively and any pending
      // native exception is rethrown.
      ZenvoLinPINVOKE.SupportsCanSetReadStatus_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanSetReadStatus_third_get(swigCPtr);
      // Each read gives a new IPrepare wrapper constructed with ownership true, or null when the
      // native field is zero.
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    // Reads the flag through its own native call. Unlike the property getters, it does not check
    // for a pending exception.
    bool ret = ZenvoLinPINVOKE.SupportsCanSetReadStatus_everSupports(swigCPtr);
    return ret;
  }

  public ICanSetReadStatus behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanSetReadStatus_behavior(swigCPtr);
    // A zero result becomes null. Any other result gets a fresh wrapper with ownership true, and
    // no pending-exception check follows.
    ICanSetReadStatus ret = (cPtr == IntPtr.Zero) ? null : new ICanSetReadStatus(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanSetReadStatus_prepare(swigCPtr);
    // Same as behavior, but for the IPrepare part: zero gives null, anything else gives a new
    // owning wrapper.
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  /// <summary>
  /// Builds the native object from the three values, with null wrappers passed as zero pointers.
  /// The chained constructor has already taken ownership of the returned pointer before the
  /// exception check runs. If that check throws, the partly built wrapper still holds the pointer,
  /// and its finalizer releases it.
  /// </summary>
  public SupportsCanSetReadStatus(bool everSupports, ICanSetReadStatus behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanSetReadStatus__SWIG_0(everSupports, ICanSetReadStatus.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Creates the native object with its default contents. The new wrapper owns it.
  /// </summary>
  public SupportsCanSetReadStatus() : this(ZenvoLinPINVOKE.new_SupportsCanSetReadStatus__SWIG_1(), true) {
  }

  /// <summary>
  /// Passes the other wrapper's pointer, or zero when other is null, to the native copy. The result
  /// is a separate native object owned by this wrapper.
  /// </summary>
  public SupportsCanSetReadStatus(SupportsCanSetReadStatus other) : this(ZenvoLinPINVOKE.new_SupportsCanSetReadStatus__SWIG_2(SupportsCanSetReadStatus.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

/// <summary>
/// Only first and second exist here: a bool and an ICanSetSyncInterval. No public constructor
/// appears, so instances come only from the internal constructor with a pointer obtained elsewhere.
/// </summary>
public class SupportsCanSetSyncInterval : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal SupportsCanSetSyncInterval(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    // The ownership flag is set before the handle. Dispose later reads both together under the
    // lock.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsCanSetSyncInterval obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanSetSyncInterval() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true)
;    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Same release rule as the other wrappers. Delete happens only while the handle is non-zero and
  /// the flag is set, and the handle is zeroed either way.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanSetSyncInterval(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsCanSetSyncInterval_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanSetSyncInterval_first_get(swigCPtr);
      return ret;
    } 
  }

  public ICanSetSyncInterval second {
    set {
      // Stores the capability pointer, or zero for null, then rethrows any exception the native
      // call left pending.
      ZenvoLinPINVOKE.SupportsCanSetSyncInterval_second_set(swigCPtr, ICanSetSyncInterval.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanSetSyncInterval_second_get(swigCPtr);
      // Returns null for a zero pointer. Otherwise it returns a new owning ICanSetSyncInterval
      // wrapper on every read.
      ICanSetSyncInterval ret = (cPtr == IntPtr.Zero) ? null : new ICanSetSyncInterval(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

}

/// <summary>
/// Same shape as SupportsCanSetReadStatus, but second and behavior use ICanTakeFilesOffline. The
/// IPrepare part and the three public constructors work the same way.
/// </summary>
public class SupportsCanTakeFilesOffline : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal SupportsCanTakeFilesOffline(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsCanTakeFilesOffline obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanTakeFilesOffline() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true)
;    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The lock, the zero-handle check and clearing the flag before delete together keep the native
  /// object from being deleted more than once.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanTakeFilesOffline(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsCanTakeFilesOffline_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanTakeFilesOffline_first_get(swigCPtr);
      return ret;
    } 
  }

  public ICanTakeFilesOffline second {
    set {
      ZenvoLinPINVOKE.SupportsCanTakeFilesOffline_second_set(swigCPtr, ICanTakeFilesOffline.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanTakeFilesOffline_second_get(swigCPtr);
      // Each read wraps the returned pointer in a new owning ICanTakeFilesOffline, or gives null
      // for zero.
      ICanTakeFilesOffline ret = (cPtr == IntPtr.Zero) ? null : new ICanTakeFilesOffline(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsCanTakeFilesOffline_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanTakeFilesOffline_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanTakeFilesOffline_everSupports(swigCPtr);
    return ret;
  }

  public ICanTakeFilesOffline behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanTakeFilesOffline_behavior(swigCPtr);
    // The method form performs no pending-exception check, unlike the second getter above.
    ICanTakeFilesOffline ret = (cPtr == IntPtr.Zero) ? null : new ICanTakeFilesOffline(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanTakeFilesOffline_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  /// <summary>
  /// Null behavior or prepare arguments reach native code as zero pointers. A pending exception is
  /// thrown only after this wrapper has taken ownership.
  /// </summary>
  public SupportsCanTakeFilesOffline(bool everSupports, ICanTakeFilesOffline behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanTakeFilesOffline__SWIG_0(everSupports, ICanTakeFilesOffline.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsCanTakeFilesOffline() : this(ZenvoLinPINVOKE.new_SupportsCanTakeFilesOffline__SWIG_1(), true) {
  }

  /// <summary>
  /// A null other yields a zero source pointer for the native copy, and the exception check
  /// follows.
  /// </summary>
  public SupportsCanTakeFilesOffline(SupportsCanTakeFilesOffline other) : this(ZenvoLinPINVOKE.new_SupportsCanTakeFilesOffline__SWIG_2(SupportsCanTakeFilesOffline.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

/// <summary>
/// Pairs the flag with an ICanTakeMetadataOffline and an IPrepare. Ownership, release and exception
/// checks follow the same rules as the classes above.
/// </summary>
public class SupportsCanTakeMetadataOffline : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal SupportsCanTakeMetadataOffline(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsCanTakeMetadataOffline obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanTakeMetadataOffline() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true)
;    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          // The flag was cleared on the line before, so a re-entrant or repeated Dispose skips
          // this delete.
          ZenvoLinPINVOKE.delete_SupportsCanTakeMetadataOffline(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsCanTakeMetadataOffline_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanTakeMetadataOffline_first_get(swigCPtr);
      return ret;
    } 
  }

  public ICanTakeMetadataOffline second {
    set {
      ZenvoLinPINVOKE.SupportsCanTakeMetadataOffline_second_set(swigCPtr, ICanTakeMetadataOffline.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanTakeMetadataOffline_second_get(swigCPtr);
      // A zero pointer gives null; anything else gives a new ICanTakeMetadataOffline wrapper with
      // ownership true.
      ICanTakeMetadataOffline ret = (cPtr == IntPtr.Zero) ? null : new ICanTakeMetadataOffline(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsCanTakeMetadataOffline_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanTakeMetadataOffline_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanTakeMetadataOffline_everSupports(swigCPtr);
    return ret;
  }

  public ICanTakeMetadataOffline behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanTakeMetadataOffline_behavior(swigCPtr);
    ICanTakeMetadataOffline ret = (cPtr == IntPtr.Zero) ? null : new ICanTakeMetadataOffline(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanTakeMetadataOffline_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  /// <summary>
  /// The arguments are converted with getCPtr, so passing null is allowed and becomes a zero
  /// pointer.
  /// </summary>
  public SupportsCanTakeMetadataOffline(bool everSupports, ICanTakeMetadataOffline behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanTakeMetadataOffline__SWIG_0(everSupports, ICanTakeMetadataOffline.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsCanTakeMetadataOffline() : this(ZenvoLinPINVOKE.new_SupportsCanTakeMetadataOffline__SWIG_1(), true) {
  }

  public SupportsCanTakeMetadataOffline(SupportsCanTakeMetadataOffline other) : this(ZenvoLinPINVOKE.new_SupportsCanTakeMetadataOffline__SWIG_2(SupportsCanTakeMetadataOffline.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

/// <summary>
/// Pairs the flag with an ICanTakeOffline and an IPrepare, with the same ownership and release
/// rules as the other wrappers.
/// </summary>
public class SupportsCanTakeOffline : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal SupportsCanTakeOffline(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsCanTakeOffline obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsCanTakeOffline() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true)
;    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsCanTakeOffline(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsCanTakeOffline_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsCanTakeOffline_first_get(swigCPtr);
      return ret;
    } 
  }

  public ICanTakeOffline second {
    set {
      ZenvoLinPINVOKE.SupportsCanTakeOffline_second_set(swigCPtr, ICanTakeOffline.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanTakeOffline_second_get(swigCPtr);
      // Every read of second allocates a fresh owning wrapper, or returns null when the native
      // pointer is zero.
      ICanTakeOffline ret = (cPtr == IntPtr.Zero) ? null : new ICanTakeOffline(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsCanTakeOffline_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanTakeOffline_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsCanTakeOffline_everSupports(swigCPtr);
    return ret;
  }

  public ICanTakeOffline behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanTakeOffline_behavior(swigCPtr);
    // Same conversion as the second getter, but without the pending-exception check.
    ICanTakeOffline ret = (cPtr == IntPtr.Zero) ? null : new ICanTakeOffline(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsCanTakeOffline_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  public SupportsCanTakeOffline(bool everSupports, ICanTakeOffline behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsCanTakeOffline__SWIG_0(everSupports, ICanTakeOffline.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsCanTakeOffline() : this(ZenvoLinPINVOKE.new_SupportsCanTakeOffline__SWIG_1(), true) {
  }

  /// <summary>
  /// The copy is made natively from other's pointer. A zero pointer is sent when other is null.
  /// </summary>
  public SupportsCanTakeOffline(SupportsCanTakeOffline other) : this(ZenvoLinPINVOKE.new_SupportsCanTakeOffline__SWIG_2(SupportsCanTakeOffline.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

/// <summary>
/// Pairs the flag with an IHaveGroupStats and an IPrepare. It follows the same ownership, release
/// and pending-exception rules as the classes above.
/// </summary>
public class SupportsGroupStats : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal SupportsGroupStats(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SupportsGroupStats obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SupportsGroupStats() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true)
;    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_SupportsGroupStats(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public bool first {
    set {
      ZenvoLinPINVOKE.SupportsGroupStats_first_set(swigCPtr, value);
    } 
    get {
      bool ret = ZenvoLinPINVOKE.SupportsGroupStats_first_get(swigCPtr);
      return ret;
    } 
  }

  public IHaveGroupStats second {
    set {
      // Stores the IHaveGroupStats pointer, or zero for null, then rethrows any pending native
      // exception.
      ZenvoLinPINVOKE.SupportsGroupStats_second_set(swigCPtr, IHaveGroupStats.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsGroupStats_second_get(swigCPtr);
      IHaveGroupStats ret = (cPtr == IntPtr.Zero) ? null : new IHaveGroupStats(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IPrepare third {
    set {
      ZenvoLinPINVOKE.SupportsGroupStats_third_set(swigCPtr, IPrepare.getCPtr(value));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = ZenvoLinPINVOKE.SupportsGroupStats_third_get(swigCPtr);
      IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public bool everSupports() {
    bool ret = ZenvoLinPINVOKE.SupportsGroupStats_everSupports(swigCPtr);
    return ret;
  }

  public IHaveGroupStats behavior() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsGroupStats_behavior(swigCPtr);
    // Zero gives null; anything else gives a new IHaveGroupStats wrapper constructed with
    // ownership true.
    IHaveGroupStats ret = (cPtr == IntPtr.Zero) ? null : new IHaveGroupStats(cPtr, true);
    return ret;
  }

  public IPrepare prepare() {
    IntPtr cPtr = ZenvoLinPINVOKE.SupportsGroupStats_prepare(swigCPtr);
    IPrepare ret = (cPtr == IntPtr.Zero) ? null : new IPrepare(cPtr, true);
    return ret;
  }

  /// <summary>
  /// Ownership of the new native object passes to this wrapper before the pending-exception check
  /// runs.
  /// </summary>
  public SupportsGroupStats(bool everSupports, IHaveGroupStats behavior, IPrepare prepare) : this(ZenvoLinPINVOKE.new_SupportsGroupStats__SWIG_0(everSupports, IHaveGroupStats.getCPtr(behavior), IPrepare.getCPtr(prepare)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public SupportsGroupStats() : this(ZenvoLinPINVOKE.new_SupportsGroupStats__SWIG_1(), true) {
  }

  /// <summary>
  /// The native copy is built from other's pointer, or from a zero pointer when other is null, and
  /// the new object is owned by this wrapper.
  /// </summary>
  public SupportsGroupStats(SupportsGroupStats other) : this(ZenvoLinPINVOKE.new_SupportsGroupStats__SWIG_2(SupportsGroupStats.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
