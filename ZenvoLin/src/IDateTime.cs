/*
 * Wraps a native date and time object and lets a .NET subclass stand in for it. Calls from .NET go
 * through ZenvoLinPINVOKE to the native object at swigCPtr. The wrapper deletes that object on
 * Dispose or finalization only when it owns it. The public constructor creates an owned native
 * object, then registers a delegate for each getter or addSec the subclass overrides, so native
 * calls reach the .NET code. Wrappers made from an existing pointer never register delegates.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Native date and time. A .NET subclass can supply the getters, and the native side then calls them.
/// </summary>
public class IDateTime : IDisposable {
  /// <summary>
  /// Native pointer; HandleRef keeps this wrapper alive for the length of each native call, and the
  /// pointer is zeroed once disposed.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when disposing must delete the native object. The public constructor and addSec results
  /// set it; a pointer wrapped with false is never deleted by this wrapper.
  /// </summary>
  protected bool swigCMemOwn;

  internal IDateTime(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IDateTime obj) {
    // A null wrapper passes a zero pointer to native code.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IDateTime() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Ownership is cleared before the delete and the handle zeroed after it, so a second Dispose
    // deletes nothing.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IDateTime(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// getMonth casts the native number directly, so 3 gives March, and a number outside 1 to 12
  /// becomes an unnamed Month value.
  /// </summary>
  public enum Month { January=1, February, March, April, May, June, July, August, September, October, November, December }

  public virtual int getYear() {
    int ret = ZenvoLinPINVOKE.IDateTime_getYear(swigCPtr);
    // An exception recorded while the native call ran is rethrown here, after the call returns;
    // the same check follows every native call in this class.
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual Month getMonth() {
    Month ret = (Month)ZenvoLinPINVOKE.IDateTime_getMonth(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual int getDay() {
    int ret = ZenvoLinPINVOKE.IDateTime_getDay(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual int getHour() {
    int ret = ZenvoLinPINVOKE.IDateTime_getHour(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual int getMinute() {
    int ret = ZenvoLinPINVOKE.IDateTime_getMinute(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual int getSecond() {
    int ret = ZenvoLinPINVOKE.IDateTime_getSecond(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IDateTime addSec(int s) {
    IntPtr cPtr = ZenvoLinPINVOKE.IDateTime_addSec(swigCPtr, s);
    // A non-zero result gets its own owning wrapper, so disposing the returned object deletes that
    // native object; zero gives null.
    IDateTime ret = (cPtr == IntPtr.Zero) ? null : new IDateTime(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Only this constructor connects the overrides, after the native object exists.
  /// </summary>
  public IDateTime() : this(ZenvoLinPINVOKE.new_IDateTime__SWIG_0(), true) {
    SwigDirectorConnect();
  }

  /// <summary>
  /// Index N matches swigMethodTypesN and the Nth delegate argument of director_connect.
  /// </summary>
  public delegate int SwigDelegateIDateTime_0();
  public delegate int SwigDelegateIDateTime_1();
  public delegate int SwigDelegateIDateTime_2();
  public delegate int SwigDelegateIDateTime_3();
  public delegate int SwigDelegateIDateTime_4();
  public delegate int SwigDelegateIDateTime_5();
  public delegate IntPtr SwigDelegateIDateTime_6(int s);

  /// <summary>
  /// These fields keep each delegate reachable for as long as this object lives, since native code
  /// holds only a function pointer to it. A method the subclass does not override leaves its field
  /// null.
  /// </summary>
  private SwigDelegateIDateTime_0 swigDelegate0;
  private SwigDelegateIDateTime_1 swigDelegate1;
  private SwigDelegateIDateTime_2 swigDelegate2;
  private SwigDelegateIDateTime_3 swigDelegate3;
  private SwigDelegateIDateTime_4 swigDelegate4;
  private SwigDelegateIDateTime_5 swigDelegate5;
  private SwigDelegateIDateTime_6 swigDelegate6;

  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("getYear", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateIDateTime_0(SwigDirectorMethodgetYear);
    if (SwigDerivedClassHasMethod("getMonth", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateIDateTime_1(SwigDirectorMethodgetMonth);
    if (SwigDerivedClassHasMethod("getDay", swigMethodTypes2))
      swigDelegate2 = new SwigDelegateIDateTime_2(SwigDirectorMethodgetDay);
    if (SwigDerivedClassHasMethod("getHour", swigMethodTypes3))
      swigDelegate3 = new SwigDelegateIDateTime_3(SwigDirectorMethodgetHour);
    if (SwigDerivedClassHasMethod("getMinute", swigMethodTypes4))
      swigDelegate4 = new SwigDelegateIDateTime_4(SwigDirectorMethodgetMinute);
    if (SwigDerivedClassHasMethod("getSecond", swigMethodTypes5))
      swigDelegate5 = new SwigDelegateIDateTime_5(SwigDirectorMethodgetSecond);
    if (SwigDerivedClassHasMethod("addSec", swigMethodTypes6))
      swigDelegate6 = new SwigDelegateIDateTime_6(SwigDirectorMethodaddSec);
    // All seven delegates are passed, including the null ones.
    ZenvoLinPINVOKE.IDateTime_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5, swigDelegate6);
  }

  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    // Looks the method up with exact parameter types on the runtime type. For class MyDate :
    // IDateTime overriding getYear, DeclaringType is MyDate and the test is true. For getMonth
    // left alone, DeclaringType is IDateTime, which is not a subclass of itself, so the test is
    // false.
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(IDateTime));
    return hasDerivedMethod;
  }

  private int SwigDirectorMethodgetYear() {
    return getYear();
  }

  private int SwigDirectorMethodgetMonth() {
    // The enum goes back to native code as its number, so March is returned as 3.
    return (int)getMonth();
  }

  private int SwigDirectorMethodgetDay() {
    return getDay();
  }

  private int SwigDirectorMethodgetHour() {
    return getHour();
  }

  private int SwigDirectorMethodgetMinute() {
    return getMinute();
  }

  private int SwigDirectorMethodgetSecond() {
    return getSecond();
  }

  private IntPtr SwigDirectorMethodaddSec(int s) {
    // A null result from the override goes back as a zero pointer.
    return IDateTime.getCPtr(addSec(s)).Handle;
  }

  static IDateTime() {
    {
      // The six getters take no parameters, so their arrays are empty; addSec's array holds int.
      Type[] svars = new Type[0];
      swigMethodTypes0 = svars;
      svars = new Type[0];
      swigMethodTypes1 = svars;
      svars = new Type[0];
      swigMethodTypes2 = svars;
      svars = new Type[0];
      swigMethodTypes3 = svars;
      svars = new Type[0];
      swigMethodTypes4 = svars;
      svars = new Type[0];
      swigMethodTypes5 = svars;
      svars = new Type[1];
      svars[0] = typeof(int);
      swigMethodTypes6 = svars;
    }
  }
  private static Type[] swigMethodTypes0;
  private static Type[] swigMethodTypes1;
  private static Type[] swigMethodTypes2;
  private static Type[] swigMethodTypes3;
  private static Type[] swigMethodTypes4;
  private static Type[] swigMethodTypes5;
  private static Type[] swigMethodTypes6;
}

}
