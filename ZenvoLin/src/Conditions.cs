/*
 * Wraps native filter-condition objects in disposable managed handles and offers static factories
 * that build typed filter conditions for string, integer, floating-point, boolean and date-time
 * values. Each wrapper holds a native pointer and an ownership flag; Dispose or the finalizer
 * deletes the native object only while that flag is set, then zeroes the pointer so later calls do
 * nothing. The factories pass their arguments to ZenvoLinPINVOKE as native handles or plain values
 * and wrap a non-zero result in a condition object that owns it. Many factories that take an
 * argument then rethrow any exception the native call left pending. The nested String and DateTime
 * types shadow System.String and System.DateTime inside Conditions, so those framework types need
 * full qualification there.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

  /// <summary>
  /// Outer holder whose nested classes carry the per-type factories; its own instance only manages
  /// one native object created by new_Conditions.
  /// </summary>
  public class Conditions : IDisposable {
    /// <summary>
    /// Native pointer paired with this wrapper; HandleRef keeps the wrapper reachable until a
    /// native call that receives it returns, so the finalizer cannot delete the object mid-call.
    /// </summary>
    private HandleRef swigCPtr;
    /// <summary>
    /// True when this wrapper must delete the native object; false for pointers borrowed from
    /// elsewhere, which are only forgotten on dispose.
    /// </summary>
    protected bool swigCMemOwn;

    /// <summary>
    /// Takes an existing native pointer; cMemoryOwn decides whether Dispose will delete it, so
    /// passing true for a pointer owned elsewhere would free it twice.
    /// </summary>
    internal Conditions(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    /// <summary>
    /// Null-tolerant accessor for passing a wrapper to native calls: a null argument becomes a zero
    /// handle instead of throwing, and the native side receives a null pointer.
    /// </summary>
    internal static HandleRef getCPtr(Conditions obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    /// <summary>
    /// Runs only when Dispose was never called, because Dispose suppresses finalization.
    /// </summary>
    ~Conditions() {
      Dispose(false);
    }

    /// <summary>
    /// Releases the native object now and removes this wrapper from the finalizer queue so the
    /// release happens once.
    /// </summary>
    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Locks on the wrapper so a Dispose call racing the finalizer or another thread cannot delete
    /// the same native object twice.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      lock(this) {
        // A zero handle means the object was already released or never had one, so repeated
        // Dispose calls fall through harmlessly.
        if(swigCPtr.Handle != IntPtr.Zero) {
          if(swigCMemOwn) {
            // The flag is cleared before the native delete, so even if the delete throws, a later
            // call will not attempt it again.
            swigCMemOwn = false;
            ZenvoLinPINVOKE.delete_Conditions(swigCPtr);
          }
          // Zeroed whether or not this wrapper owned the object, so a borrowed pointer is also
          // dropped and never used after dispose.
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
      }
    }

    /// <summary>
    /// Allocates a fresh native object and takes ownership of it, so this instance must be disposed
    /// or finalized to free it.
    /// </summary>
    public Conditions() : this(ZenvoLinPINVOKE.new_Conditions(), true) {
    }

  /// <summary>
  /// Factories for string conditions; each returns a StringFilterCondition that owns its native
  /// result, so callers should dispose it when done.
  /// </summary>
  public class String : IDisposable {
    private HandleRef swigCPtr;
    protected bool swigCMemOwn;

    /// <summary>
    /// Same ownership contract as the outer constructor: true hands deletion of cPtr to this
    /// wrapper.
    /// </summary>
    internal String(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    /// <summary>
    /// Returns a zero handle for null so native calls get a null pointer.
    /// </summary>
    internal static HandleRef getCPtr(String obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~String() {
      Dispose(false);
    }

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Same lock, clear-flag-then-delete and zero-handle order as the outer Dispose, deleting
    /// through the String-specific native entry.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      lock(this) {
        if(swigCPtr.Handle != IntPtr.Zero) {
          if(swigCMemOwn) {
            swigCMemOwn = false;
            ZenvoLinPINVOKE.delete_Conditions_String(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
      }
    }

    /// <summary>
    /// Builds an equality condition; the enum is passed to native code as its int value, so its
    /// numbering must match the native enumeration.
    /// </summary>
    public static StringFilterCondition Equals(SyncString value, StringSorter.CaseSensitivity caseSensitive) {
      // A null value reaches the native call as a zero handle through getCPtr rather than failing
      // here.
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_String_Equals__SWIG_0(SyncString.getCPtr(value), (int)caseSensitive);
      // A zero result maps to null rather than a wrapper; a non-zero one is owned by the returned
      // condition.
      StringFilterCondition ret = (cPtr == IntPtr.Zero) ? null : new StringFilterCondition(cPtr, true);
      // Native failures are recorded as a pending exception and rethrown only here, after the
      // wrapper is built; if it throws, the wrapper is left for the finalizer.
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Overload without case sensitivity calls a separate native entry, so the matching mode comes
    /// from the native side, not from a managed default.
    /// </summary>
    public static StringFilterCondition Equals(SyncString value) {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_String_Equals__SWIG_1(SyncString.getCPtr(value));
      StringFilterCondition ret = (cPtr == IntPtr.Zero) ? null : new StringFilterCondition(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Mirrors Equals: null result on a zero pointer and a rethrow of any pending native exception.
    /// </summary>
    public static StringFilterCondition NotEquals(SyncString value, StringSorter.CaseSensitivity caseSensitive) {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_String_NotEquals__SWIG_0(SyncString.getCPtr(value), (int)caseSensitive);
      StringFilterCondition ret = (cPtr == IntPtr.Zero) ? null : new StringFilterCondition(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    public static StringFilterCondition NotEquals(SyncString value) {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_String_NotEquals__SWIG_1(SyncString.getCPtr(value));
      StringFilterCondition ret = (cPtr == IntPtr.Zero) ? null : new StringFilterCondition(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Builds a substring-containment condition from substr; the case-sensitivity argument is
    /// forwarded as an int.
    /// </summary>
    public static StringFilterCondition ContainsExact(SyncString substr, StringSorter.CaseSensitivity caseSensitive) {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_String_ContainsExact__SWIG_0(SyncString.getCPtr(substr), (int)caseSensitive);
      StringFilterCondition ret = (cPtr == IntPtr.Zero) ? null : new StringFilterCondition(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Substring-containment overload that leaves case sensitivity to its native entry.
    /// </summary>
    public static StringFilterCondition ContainsExact(SyncString substr) {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_String_ContainsExact__SWIG_1(SyncString.getCPtr(substr));
      StringFilterCondition ret = (cPtr == IntPtr.Zero) ? null : new StringFilterCondition(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Prefix condition built the same way as ContainsExact.
    /// </summary>
    public static StringFilterCondition StartsWith(SyncString substr, StringSorter.CaseSensitivity caseSensitive) {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_String_StartsWith__SWIG_0(SyncString.getCPtr(substr), (int)caseSensitive);
      StringFilterCondition ret = (cPtr == IntPtr.Zero) ? null : new StringFilterCondition(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    public static StringFilterCondition StartsWith(SyncString substr) {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_String_StartsWith__SWIG_1(SyncString.getCPtr(substr));
      StringFilterCondition ret = (cPtr == IntPtr.Zero) ? null : new StringFilterCondition(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Ordering condition; how strings compare is decided natively, with caseSensitive forwarded as
    /// an int.
    /// </summary>
    public static StringFilterCondition LessThan(SyncString value, StringSorter.CaseSensitivity caseSensitive) {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_String_LessThan__SWIG_0(SyncString.getCPtr(value), (int)caseSensitive);
      StringFilterCondition ret = (cPtr == IntPtr.Zero) ? null : new StringFilterCondition(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Ordering overload that lets its native entry choose the comparison mode.
    /// </summary>
    public static StringFilterCondition LessThan(SyncString value) {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_String_LessThan__SWIG_1(SyncString.getCPtr(value));
      StringFilterCondition ret = (cPtr == IntPtr.Zero) ? null : new StringFilterCondition(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Counterpart of LessThan using the GreaterThan native entries, with the same null and
    /// exception handling.
    /// </summary>
    public static StringFilterCondition GreaterThan(SyncString value, StringSorter.CaseSensitivity caseSensitive) {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_String_GreaterThan__SWIG_0(SyncString.getCPtr(value), (int)caseSensitive);
      StringFilterCondition ret = (cPtr == IntPtr.Zero) ? null : new StringFilterCondition(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    public static StringFilterCondition GreaterThan(SyncString value) {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_String_GreaterThan__SWIG_1(SyncString.getCPtr(value));
      StringFilterCondition ret = (cPtr == IntPtr.Zero) ? null : new StringFilterCondition(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Takes no argument and, unlike the value factories, does not check for a pending native
    /// exception afterward.
    /// </summary>
    public static StringFilterCondition IsNull() {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_String_IsNull();
      StringFilterCondition ret = (cPtr == IntPtr.Zero) ? null : new StringFilterCondition(cPtr, true);
      return ret;
    }

    /// <summary>
    /// Same shape as IsNull: zero pointer gives null and no pending-exception check is made.
    /// </summary>
    public static StringFilterCondition IsNotNull() {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_String_IsNotNull();
      StringFilterCondition ret = (cPtr == IntPtr.Zero) ? null : new StringFilterCondition(cPtr, true);
      return ret;
    }

    /// <summary>
    /// Allocates a native Conditions_String object owned by this instance; the static factories do
    /// not need one.
    /// </summary>
    public String() : this(ZenvoLinPINVOKE.new_Conditions_String(), true) {
    }

  }

  /// <summary>
  /// Factories for integer conditions; values arrive as SWIGTYPE_p_int64_t handles, not as managed
  /// long values.
  /// </summary>
  public class Integer : IDisposable {
    private HandleRef swigCPtr;
    protected bool swigCMemOwn;

    internal Integer(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef getCPtr(Integer obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~Integer() {
      Dispose(false);
    }

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases through delete_Conditions_Integer with the same guard order as the other wrappers.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      lock(this) {
        if(swigCPtr.Handle != IntPtr.Zero) {
          if(swigCMemOwn) {
            swigCMemOwn = false;
            ZenvoLinPINVOKE.delete_Conditions_Integer(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
      }
    }

    /// <summary>
    /// The value is passed by native handle, so a null argument reaches native code as a zero
    /// pointer; any pending exception is rethrown after wrapping.
    /// </summary>
    public static IntegerFilterCondition Equals(SWIGTYPE_p_int64_t value) {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_Integer_Equals(SWIGTYPE_p_int64_t.getCPtr(value));
      IntegerFilterCondition ret = (cPtr == IntPtr.Zero) ? null : new IntegerFilterCondition(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Inequality variant with the same zero-to-null mapping and exception rethrow.
    /// </summary>
    public static IntegerFilterCondition NotEquals(SWIGTYPE_p_int64_t value) {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_Integer_NotEquals(SWIGTYPE_p_int64_t.getCPtr(value));
      IntegerFilterCondition ret = (cPtr == IntPtr.Zero) ? null : new IntegerFilterCondition(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Less-than condition over the int64 handle value; no case-sensitivity overloads exist for
    /// integers.
    /// </summary>
    public static IntegerFilterCondition LessThan(SWIGTYPE_p_int64_t value) {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_Integer_LessThan(SWIGTYPE_p_int64_t.getCPtr(value));
      IntegerFilterCondition ret = (cPtr == IntPtr.Zero) ? null : new IntegerFilterCondition(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Greater-than condition built like LessThan.
    /// </summary>
    public static IntegerFilterCondition GreaterThan(SWIGTYPE_p_int64_t value) {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_Integer_GreaterThan(SWIGTYPE_p_int64_t.getCPtr(value));
      IntegerFilterCondition ret = (cPtr == IntPtr.Zero) ? null : new IntegerFilterCondition(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// No argument, no pending-exception check; a zero native result yields null.
    /// </summary>
    public static IntegerFilterCondition IsNull() {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_Integer_IsNull();
      IntegerFilterCondition ret = (cPtr == IntPtr.Zero) ? null : new IntegerFilterCondition(cPtr, true);
      return ret;
    }

    public static IntegerFilterCondition IsNotNull() {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_Integer_IsNotNull();
      IntegerFilterCondition ret = (cPtr == IntPtr.Zero) ? null : new IntegerFilterCondition(cPtr, true);
      return ret;
    }

    /// <summary>
    /// Creates and owns a native Conditions_Integer instance.
    /// </summary>
    public Integer() : this(ZenvoLinPINVOKE.new_Conditions_Integer(), true) {
    }

  }

  /// <summary>
  /// Factories for double conditions; their results use the pointer-wrapper type, not a dedicated
  /// condition class.
  /// </summary>
  public class Number : IDisposable {
    private HandleRef swigCPtr;
    protected bool swigCMemOwn;

    internal Number(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef getCPtr(Number obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~Number() {
      Dispose(false);
    }

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases through delete_Conditions_Number under the usual lock and guard order.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      lock(this) {
        if(swigCPtr.Handle != IntPtr.Zero) {
          if(swigCMemOwn) {
            swigCMemOwn = false;
            ZenvoLinPINVOKE.delete_Conditions_Number(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
      }
    }

    /// <summary>
    /// Takes a plain double, so there is no handle conversion; the returned pointer is wrapped with
    /// ownership and without a zero check, so a zero result yields a wrapper rather than null.
    /// </summary>
    public static SWIGTYPE_p_SmartPtrT_Galsarel__Sync__IQueryFilterConditionT_double_t_const_t Equals(double value) {
      // No pending-exception check follows this call, so native failures are not rethrown here.
      SWIGTYPE_p_SmartPtrT_Galsarel__Sync__IQueryFilterConditionT_double_t_const_t ret = new SWIGTYPE_p_SmartPtrT_Galsarel__Sync__IQueryFilterConditionT_double_t_const_t(ZenvoLinPINVOKE.Conditions_Number_Equals(value), true);
      return ret;
    }

    /// <summary>
    /// Same direct wrapping as Equals: always returns a non-null wrapper owning whatever pointer
    /// came back.
    /// </summary>
    public static SWIGTYPE_p_SmartPtrT_Galsarel__Sync__IQueryFilterConditionT_double_t_const_t NotEquals(double value) {
      SWIGTYPE_p_SmartPtrT_Galsarel__Sync__IQueryFilterConditionT_double_t_const_t ret = new SWIGTYPE_p_SmartPtrT_Galsarel__Sync__IQueryFilterConditionT_double_t_const_t(ZenvoLinPINVOKE.Conditions_Number_NotEquals(value), true);
      return ret;
    }

    /// <summary>
    /// Less-than for doubles, wrapped directly with ownership.
    /// </summary>
    public static SWIGTYPE_p_SmartPtrT_Galsarel__Sync__IQueryFilterConditionT_double_t_const_t LessThan(double value) {
      SWIGTYPE_p_SmartPtrT_Galsarel__Sync__IQueryFilterConditionT_double_t_const_t ret = new SWIGTYPE_p_SmartPtrT_Galsarel__Sync__IQueryFilterConditionT_double_t_const_t(ZenvoLinPINVOKE.Conditions_Number_LessThan(value), true);
      return ret;
    }

    /// <summary>
    /// Greater-than for doubles, wrapped directly with ownership.
    /// </summary>
    public static SWIGTYPE_p_SmartPtrT_Galsarel__Sync__IQueryFilterConditionT_double_t_const_t GreaterThan(double value) {
      SWIGTYPE_p_SmartPtrT_Galsarel__Sync__IQueryFilterConditionT_double_t_const_t ret = new SWIGTYPE_p_SmartPtrT_Galsarel__Sync__IQueryFilterConditionT_double_t_const_t(ZenvoLinPINVOKE.Conditions_Number_GreaterThan(value), true);
      return ret;
    }

    /// <summary>
    /// Null-test condition wrapped directly; callers cannot tell a zero native result from the
    /// returned object alone.
    /// </summary>
    public static SWIGTYPE_p_SmartPtrT_Galsarel__Sync__IQueryFilterConditionT_double_t_const_t IsNull() {
      SWIGTYPE_p_SmartPtrT_Galsarel__Sync__IQueryFilterConditionT_double_t_const_t ret = new SWIGTYPE_p_SmartPtrT_Galsarel__Sync__IQueryFilterConditionT_double_t_const_t(ZenvoLinPINVOKE.Conditions_Number_IsNull(), true);
      return ret;
    }

    /// <summary>
    /// Non-null test, wrapped directly like the other Number factories.
    /// </summary>
    public static SWIGTYPE_p_SmartPtrT_Galsarel__Sync__IQueryFilterConditionT_double_t_const_t IsNotNull() {
      SWIGTYPE_p_SmartPtrT_Galsarel__Sync__IQueryFilterConditionT_double_t_const_t ret = new SWIGTYPE_p_SmartPtrT_Galsarel__Sync__IQueryFilterConditionT_double_t_const_t(ZenvoLinPINVOKE.Conditions_Number_IsNotNull(), true);
      return ret;
    }

    /// <summary>
    /// Creates and owns a native Conditions_Number instance.
    /// </summary>
    public Number() : this(ZenvoLinPINVOKE.new_Conditions_Number(), true) {
    }

  }

  /// <summary>
  /// Factories for boolean conditions; none of them checks for a pending native exception.
  /// </summary>
  public class Bool : IDisposable {
    private HandleRef swigCPtr;
    protected bool swigCMemOwn;

    internal Bool(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef getCPtr(Bool obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~Bool() {
      Dispose(false);
    }

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases through delete_Conditions_Bool under the usual lock and guard order.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      lock(this) {
        if(swigCPtr.Handle != IntPtr.Zero) {
          if(swigCMemOwn) {
            swigCMemOwn = false;
            ZenvoLinPINVOKE.delete_Conditions_Bool(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
      }
    }

    /// <summary>
    /// Passes the bool by value, so no null handle can occur; a zero result still maps to null.
    /// </summary>
    public static BoolFilterCondition Equals(bool value) {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_Bool_Equals(value);
      BoolFilterCondition ret = (cPtr == IntPtr.Zero) ? null : new BoolFilterCondition(cPtr, true);
      return ret;
    }

    /// <summary>
    /// Inequality on a bool, built like Equals.
    /// </summary>
    public static BoolFilterCondition NotEquals(bool value) {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_Bool_NotEquals(value);
      BoolFilterCondition ret = (cPtr == IntPtr.Zero) ? null : new BoolFilterCondition(cPtr, true);
      return ret;
    }

    /// <summary>
    /// Argument-free condition matching a true value; a zero native result maps to null.
    /// </summary>
    public static BoolFilterCondition IsTrue() {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_Bool_IsTrue();
      BoolFilterCondition ret = (cPtr == IntPtr.Zero) ? null : new BoolFilterCondition(cPtr, true);
      return ret;
    }

    /// <summary>
    /// Argument-free counterpart matching false.
    /// </summary>
    public static BoolFilterCondition IsFalse() {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_Bool_IsFalse();
      BoolFilterCondition ret = (cPtr == IntPtr.Zero) ? null : new BoolFilterCondition(cPtr, true);
      return ret;
    }

    /// <summary>
    /// Null test for boolean fields, same zero-to-null mapping.
    /// </summary>
    public static BoolFilterCondition IsNull() {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_Bool_IsNull();
      BoolFilterCondition ret = (cPtr == IntPtr.Zero) ? null : new BoolFilterCondition(cPtr, true);
      return ret;
    }

    /// <summary>
    /// Non-null test for boolean fields.
    /// </summary>
    public static BoolFilterCondition IsNotNull() {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_Bool_IsNotNull();
      BoolFilterCondition ret = (cPtr == IntPtr.Zero) ? null : new BoolFilterCondition(cPtr, true);
      return ret;
    }

    /// <summary>
    /// Creates and owns a native Conditions_Bool instance.
    /// </summary>
    public Bool() : this(ZenvoLinPINVOKE.new_Conditions_Bool(), true) {
    }

  }

  /// <summary>
  /// Factories for date-time conditions taking IDateTime handles; results use a pointer-wrapper
  /// type but, unlike Number, still map a zero pointer to null.
  /// </summary>
  public class DateTime : IDisposable {
    private HandleRef swigCPtr;
    protected bool swigCMemOwn;

    internal DateTime(IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef getCPtr(DateTime obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    ~DateTime() {
      Dispose(false);
    }

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases through delete_Conditions_DateTime under the usual lock and guard order.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      lock(this) {
        if(swigCPtr.Handle != IntPtr.Zero) {
          if(swigCMemOwn) {
            swigCMemOwn = false;
            ZenvoLinPINVOKE.delete_Conditions_DateTime(swigCPtr);
          }
          swigCPtr = new HandleRef(null, IntPtr.Zero);
        }
      }
    }

    /// <summary>
    /// compareFormat is forwarded as its int value and selects the native comparison format; a null
    /// value reaches native code as a zero pointer.
    /// </summary>
    public static SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t Equals(IDateTime value, IDateTimeFormatter.DateTimeFormat compareFormat) {
      // IDateTime.getCPtr supplies the handle, so the IDateTime wrapper must stay undisposed until
      // this call returns.
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_DateTime_Equals__SWIG_0(IDateTime.getCPtr(value), (int)compareFormat);
      // Zero maps to null; otherwise the returned wrapper owns the native condition.
      SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t(cPtr, true);
      // Rethrows any exception the native call left pending, after the wrapper has been built.
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Format-less overload using a separate native entry that decides the comparison format
    /// itself.
    /// </summary>
    public static SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t Equals(IDateTime value) {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_DateTime_Equals__SWIG_1(IDateTime.getCPtr(value));
      SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Inequality with an explicit comparison format, same null and exception handling.
    /// </summary>
    public static SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t NotEquals(IDateTime value, IDateTimeFormatter.DateTimeFormat compareFormat) {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_DateTime_NotEquals__SWIG_0(IDateTime.getCPtr(value), (int)compareFormat);
      SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Inequality leaving the format to its native entry.
    /// </summary>
    public static SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t NotEquals(IDateTime value) {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_DateTime_NotEquals__SWIG_1(IDateTime.getCPtr(value));
      SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Earlier-than condition using compareFormat for the comparison.
    /// </summary>
    public static SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t LessThan(IDateTime value, IDateTimeFormatter.DateTimeFormat compareFormat) {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_DateTime_LessThan__SWIG_0(IDateTime.getCPtr(value), (int)compareFormat);
      SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Earlier-than overload without a format argument.
    /// </summary>
    public static SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t LessThan(IDateTime value) {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_DateTime_LessThan__SWIG_1(IDateTime.getCPtr(value));
      SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Later-than condition using compareFormat.
    /// </summary>
    public static SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t GreaterThan(IDateTime value, IDateTimeFormatter.DateTimeFormat compareFormat) {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_DateTime_GreaterThan__SWIG_0(IDateTime.getCPtr(value), (int)compareFormat);
      SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Later-than overload without a format argument.
    /// </summary>
    public static SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t GreaterThan(IDateTime value) {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_DateTime_GreaterThan__SWIG_1(IDateTime.getCPtr(value));
      SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// No argument and no pending-exception check, matching the other null tests.
    /// </summary>
    public static SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t IsNull() {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_DateTime_IsNull();
      SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t(cPtr, true);
      return ret;
    }

    /// <summary>
    /// Non-null test built like IsNull.
    /// </summary>
    public static SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t IsNotNull() {
      IntPtr cPtr = ZenvoLinPINVOKE.Conditions_DateTime_IsNotNull();
      SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_Galsarel__Sync__IQueryFilterConditionT_SmartPtrT_Galsarel__Sync__IDateTime_const_t_t(cPtr, true);
      return ret;
    }

    /// <summary>
    /// Creates and owns a native Conditions_DateTime instance; the static factories above work
    /// without one.
    /// </summary>
    public DateTime() : this(ZenvoLinPINVOKE.new_Conditions_DateTime(), true) {
    }

  }

  }

}
