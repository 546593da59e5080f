/*
 * Wraps a native logger-callback object so managed code can call it and also subclass it. The
 * public constructor creates the native object, then registers delegates so native code can route
 * log, gesture, activity and verbosity notifications into a derived class's overrides. Calls from
 * managed code pass each argument's native handle to ZenvoLinPINVOKE and rethrow any exception
 * left pending. Dispose deletes the native object at most once, and only when this wrapper owns
 * it.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class ILoggerCallback : IDisposable {
  /// <summary>
  /// Native pointer for this wrapper; HandleRef keeps the wrapper reachable for the length of each
  /// P/Invoke call that receives it, and a zero handle marks the object as disposed.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;
  /// <summary>
  /// Delegates handed to native code; keeping them in fields stops the garbage collector from
  /// reclaiming them while native code may still call through them. A field stays null when the
  /// runtime type does not override the matching method.
  /// </summary>
  private SwigDelegateILoggerCallback_0 swigDelegate0;
  private SwigDelegateILoggerCallback_1 swigDelegate1;
  private SwigDelegateILoggerCallback_2 swigDelegate2;
  private SwigDelegateILoggerCallback_3 swigDelegate3;
  private SwigDelegateILoggerCallback_4 swigDelegate4;
  private SwigDelegateILoggerCallback_5 swigDelegate5;

  /// <summary>
  /// Adopts an existing native pointer, and cMemoryOwn decides whether Dispose deletes it; this
  /// path never calls SwigDirectorConnect, so no overrides are wired up.
  /// </summary>
  internal ILoggerCallback(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper yields a zero handle, so passing null to a native call hands it a null pointer
  /// instead of throwing here.
  /// </summary>
  internal static HandleRef getCPtr(ILoggerCallback obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ILoggerCallback() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The lock keeps a finalizer and an explicit Dispose from both deleting the native object; the
  /// disposing flag is not read, so both paths do the same work.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Cleared before the delete so a second pass cannot delete again.
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_ILoggerCallback(swigCPtr);
        }
        // Zeroing the handle turns a repeated Dispose into a no-op.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public virtual void messageLogged(IDateTime timestamp, ILogger.LogVerbosity verbosity, SyncString message) {
    ZenvoLinPINVOKE.ILoggerCallback_messageLogged(swigCPtr, IDateTime.getCPtr(timestamp), (int)verbosity, SyncString.getCPtr(message));
    // An exception raised natively, or in a managed override called back from native code, is held
    // as pending and rethrown once the call returns.
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void gestureLogged(IDateTime timestamp, ILogger.GestureType gesture, SyncString uiElementId) {
    ZenvoLinPINVOKE.ILoggerCallback_gestureLogged(swigCPtr, IDateTime.getCPtr(timestamp), (int)gesture, SyncString.getCPtr(uiElementId));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void activityLogged(IDateTime timestamp, SyncString sourcePath, SyncString sourceId, SyncString verb, SyncString targetPath, SyncString targetId, IActivityItemMetadata metadata) {
    ZenvoLinPINVOKE.ILoggerCallback_activityLogged__SWIG_0(swigCPtr, IDateTime.getCPtr(timestamp), SyncString.getCPtr(sourcePath), SyncString.getCPtr(sourceId), SyncString.getCPtr(verb), SyncString.getCPtr(targetPath), SyncString.getCPtr(targetId), IActivityItemMetadata.getCPtr(metadata));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void activityLogged(IDateTime timestamp, IItem source, ActivityVerb verb, IItem target) {
    ZenvoLinPINVOKE.ILoggerCallback_activityLogged__SWIG_1(swigCPtr, IDateTime.getCPtr(timestamp), IItem.getCPtr(source), ActivityVerb.getCPtr(verb), IItem.getCPtr(target));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void activityLogged(IDateTime timestamp, IAccount source, ActivityVerb verb) {
    ZenvoLinPINVOKE.ILoggerCallback_activityLogged__SWIG_2(swigCPtr, IDateTime.getCPtr(timestamp), IAccount.getCPtr(source), ActivityVerb.getCPtr(verb));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void verbosityChanged(ILogger.LogVerbosity newVerbosity) {
    ZenvoLinPINVOKE.ILoggerCallback_verbosityChanged(swigCPtr, (int)newVerbosity);
  }

  /// <summary>
  /// Builds a native object owned by this wrapper; SwigDirectorConnect must run afterwards because
  /// it passes swigCPtr to native code.
  /// </summary>
  public ILoggerCallback() : this(ZenvoLinPINVOKE.new_ILoggerCallback(), true) {
    SwigDirectorConnect();
  }

  /// <summary>
  /// Creates a delegate only for methods the runtime type overrides. For example, a subclass that
  /// overrides only gestureLogged gets swigDelegate1 set and passes the other five as null.
  /// </summary>
  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("messageLogged", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateILoggerCallback_0(SwigDirectorMethodmessageLogged);
    if (SwigDerivedClassHasMethod("gestureLogged", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateILoggerCallback_1(SwigDirectorMethodgestureLogged);
    if (SwigDerivedClassHasMethod("activityLogged", swigMethodTypes2))
      swigDelegate2 = new SwigDelegateILoggerCallback_2(SwigDirectorMethodactivityLogged__SWIG_0);
    if (SwigDerivedClassHasMethod("activityLogged", swigMethodTypes3))
      swigDelegate3 = new SwigDelegateILoggerCallback_3(SwigDirectorMethodactivityLogged__SWIG_1);
    if (SwigDerivedClassHasMethod("activityLogged", swigMethodTypes4))
      swigDelegate4 = new SwigDelegateILoggerCallback_4(SwigDirectorMethodactivityLogged__SWIG_2);
    if (SwigDerivedClassHasMethod("verbosityChanged", swigMethodTypes5))
      swigDelegate5 = new SwigDelegateILoggerCallback_5(SwigDirectorMethodverbosityChanged);
    ZenvoLinPINVOKE.ILoggerCallback_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5);
  }

  /// <summary>
  /// Looks up the public or non-public instance method with this exact name and parameter list on
  /// the runtime type, then checks whether a class derived from ILoggerCallback declares it.
  /// </summary>
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    // If the method is not overridden, DeclaringType is ILoggerCallback itself, which is not a
    // subclass of itself, so the result is false.
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(ILoggerCallback));
    return hasDerivedMethod;
  }

  private void SwigDirectorMethodmessageLogged(IntPtr timestamp, int verbosity, IntPtr message) {
    messageLogged(new IDateTime(timestamp, true), (ILogger.LogVerbosity)verbosity, new SyncString(message, false));
  }

  private void SwigDirectorMethodgestureLogged(IntPtr timestamp, int gesture, IntPtr uiElementId) {
    gestureLogged(new IDateTime(timestamp, true), (ILogger.GestureType)gesture, new SyncString(uiElementId, false));
  }

  private void SwigDirectorMethodactivityLogged__SWIG_0(IntPtr timestamp, IntPtr sourcePath, IntPtr sourceId, IntPtr verb, IntPtr targetPath, IntPtr targetId, IntPtr metadata) {
    // The second constructor argument differs per wrapper: true for the timestamp and metadata,
    // false for the five strings; changing these flags changes which wrappers are built as owners.
    activityLogged(new IDateTime(timestamp, true), new SyncString(sourcePath, false), new SyncString(sourceId, false), new SyncString(verb, false), new SyncString(targetPath, false), new SyncString(targetId, false), new IActivityItemMetadata(metadata, true));
  }

  private void SwigDirectorMethodactivityLogged__SWIG_1(IntPtr timestamp, IntPtr source, IntPtr verb, IntPtr target) {
    activityLogged(new IDateTime(timestamp, true), new IItem(source, true), new ActivityVerb(verb, false), new IItem(target, true));
  }

  private void SwigDirectorMethodactivityLogged__SWIG_2(IntPtr timestamp, IntPtr source, IntPtr verb) {
    activityLogged(new IDateTime(timestamp, true), new IAccount(source, true), new ActivityVerb(verb, false));
  }

  private void SwigDirectorMethodverbosityChanged(int newVerbosity) {
    verbosityChanged((ILogger.LogVerbosity)newVerbosity);
  }

  /// <summary>
  /// Delegate signatures as native code sees them: wrapper arguments arrive as IntPtr and enums as
  /// int, matching the director methods above.
  /// </summary>
  public delegate void SwigDelegateILoggerCallback_0(IntPtr timestamp, int verbosity, IntPtr message);
  public delegate void SwigDelegateILoggerCallback_1(IntPtr timestamp, int gesture, IntPtr uiElementId);
  public delegate void SwigDelegateILoggerCallback_2(IntPtr timestamp, IntPtr sourcePath, IntPtr sourceId, IntPtr verb, IntPtr targetPath, IntPtr targetId, IntPtr metadata);
  public delegate void SwigDelegateILoggerCallback_3(IntPtr timestamp, IntPtr source, IntPtr verb, IntPtr target);
  public delegate void SwigDelegateILoggerCallback_4(IntPtr timestamp, IntPtr source, IntPtr verb);
  public delegate void SwigDelegateILoggerCallback_5(int newVerbosity);

  /// <summary>
  /// Exact parameter lists used to find overrides; the three activityLogged overloads are
  /// distinguished only by arrays 2 to 4, so their order must match the virtual methods'
  /// parameters.
  /// </summary>
  static Type[] swigMethodTypes0 = new Type[] { typeof(IDateTime), typeof(ILogger.LogVerbosity), typeof(SyncString) };
  static Type[] swigMethodTypes1 = new Type[] { typeof(IDateTime), typeof(ILogger.GestureType), typeof(SyncString) };
  static Type[] swigMethodTypes2 = new Type[] { typeof(IDateTime), typeof(SyncString), typeof(SyncString), typeof(SyncString), typeof(SyncString), typeof(SyncString), typeof(IActivityItemMetadata) };
  static Type[] swigMethodTypes3 = new Type[] { typeof(IDateTime), typeof(IItem), typeof(ActivityVerb), typeof(IItem) };
  static Type[] swigMethodTypes4 = new Type[] { typeof(IDateTime), typeof(IAccount), typeof(ActivityVerb) };
  static Type[] swigMethodTypes5 = new Type[] { typeof(ILogger.LogVerbosity) };
}

}
