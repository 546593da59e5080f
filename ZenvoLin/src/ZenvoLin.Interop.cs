/*
 * Managed classes that each hold a HandleRef to a native object plus an ownership flag, and delete
 * the native object through ZenvoLinPINVOKE only when that flag is set. IMetaLink_List presents a
 * native sequence of IMetaLink as a growable list. Each read, write, insert or removal is
 * forwarded to a ZenvoLinPINVOKE entry point, and most are followed by a check of
 * SWIGPendingException so that an error raised on the native side is thrown here as a managed
 * exception. Its nested enumerator refuses to continue once the list size changes. The remaining
 * three classes wrap single native objects and follow the same disposal pattern.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

public class IMetaLink_List : IDisposable, IEnumerable<IMetaLink>, IEnumerable
 {
	/// <summary>
	/// Wraps an existing native pointer; cMemoryOwn decides whether Dispose will delete the native
	/// list or only drop the reference to it.
	/// </summary>
	internal IMetaLink_List(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero HandleRef, so native calls receive a null pointer instead of
  /// failing with a managed NullReferenceException.
  /// </summary>
  internal static HandleRef getCPtr(IMetaLink_List obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer still deletes owned native memory if Dispose was never called.
  /// </summary>
  ~IMetaLink_List() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The ownership flag is cleared before the delete, so a second call cannot delete twice. The
  /// handle is zeroed whether or not the list was owned. The disposing argument does not change
  /// what happens.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IMetaLink_List(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Starts from an empty native list and appends one element at a time. Each element is cast to
  /// IMetaLink, so an element of another type throws InvalidCastException after the earlier ones
  /// have been added.
  /// </summary>
  public IMetaLink_List(System.Collections.IEnumerable c) : this() {
    if (c == null)
      throw new ArgumentNullException("c");
    foreach (IMetaLink element in c) {
      this.Add(element);
    }
  }

  public IMetaLink_List(IEnumerable<IMetaLink> c) : this() {
    if (c == null)
      throw new ArgumentNullException("c");
    foreach (IMetaLink element in c) {
      this.Add(element);
    }
  }

  public bool IsFixedSize {
    get {
      return false;
    }
  }

  public bool IsReadOnly {
    get {
      return false;
    }
  }

  /// <summary>
  /// Both directions go straight to native code. The getter gives each read a new wrapper that owns
  /// its pointer, so two reads of one index return distinct objects.
  /// </summary>
  public IMetaLink this[int index]  {
    get {
      return getitem(index);
    }
    set {
      setitem(index, value);
    }
  }

  /// <summary>
  /// The native capacity is unsigned and is cast to and from int. With Count 5, setting 3 throws,
  /// while setting 10 reserves room for 10.
  /// </summary>
  public int Capacity {
    get {
      return (int)capacity();
    }
    set {
      if (value < size())
        throw new ArgumentOutOfRangeException("Capacity");
      this.reserve((uint)value);
    }
  }

  public int Count {
    get {
      return (int)size();
    }
  }

  public bool IsSynchronized {
    get {
      return false;
    }
  }

  public void CopyTo(IMetaLink[] array)
  {
    CopyTo(0, array, 0, this.Count);
  }

  public void CopyTo(IMetaLink[] array, int arrayIndex)
  {
    CopyTo(0, array, arrayIndex, this.Count);
  }

  /// <summary>
  /// All arguments are checked before anything is written. With Count 4, index 2 and count 3, 2+3
  /// exceeds 4 and nothing is copied. Elements come from getitemcopy, not from getitem, which the
  /// indexer uses.
  /// </summary>
  public void CopyTo(int index, IMetaLink[] array, int arrayIndex, int count)
  {
    if (array == null)
      throw new ArgumentNullException("array");
    if (index < 0)
      throw new ArgumentOutOfRangeException("index", "Value is less than zero");
    if (arrayIndex < 0)
      throw new ArgumentOutOfRangeException("arrayIndex", "Value is less than zero");
    if (count < 0)
      throw new ArgumentOutOfRangeException("count", "Value is less than zero");
    if (array.Rank > 1)
      throw new ArgumentException("Multi dimensional array.", "array");
    if (index+count > this.Count || arrayIndex+count > array.Length)
      throw new ArgumentException("Number of elements to copy is too large.");
    for (int i=0; i<count; i++)
      array.SetValue(getitemcopy(index+i), arrayIndex+i);
  }

  /// <summary>
  /// The array is sized from Count at the moment of the call.
  /// </summary>
  public IMetaLink[] ToArray() {
    IMetaLink[] array = new IMetaLink[this.Count];
    this.CopyTo(array);
    return array;
  }

  #pragma warning disable 0419

  IEnumerator<IMetaLink> System.Collections.Generic.IEnumerable<IMetaLink>.GetEnumerator() {
    return new IMetaLink_ListEnumerator(this);
  }

  IEnumerator System.Collections.IEnumerable.GetEnumerator() {
    return new IMetaLink_ListEnumerator(this);
  }

  /// <summary>
  /// foreach over an IMetaLink_List binds to this public overload by pattern, so it gets the
  /// concrete enumerator type. The two explicit interface versions return the same type.
  /// </summary>
  public IMetaLink_ListEnumerator GetEnumerator() {
    return new IMetaLink_ListEnumerator(this);
  }

  // Type-safe enumerator
  /// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
  /// whenever the collection is modified. This has been done for changes in the size of the
  /// collection but not when one of the elements of the collection is modified as it is a bit
  /// tricky to detect unmanaged code that modifies the collection under our feet.
  public sealed class IMetaLink_ListEnumerator : IEnumerator<IMetaLink>, IEnumerator
  {
    /// <summary>
    /// The list being walked; the enumerator never modifies it.
    /// </summary>
    private IMetaLink_List collectionRef;
    private int currentIndex;
    private object currentObject;
    /// <summary>
    /// Count captured at construction. MoveNext compares the live size against it to detect
    /// additions or removals.
    /// </summary>
    private int currentSize;

    public IMetaLink_ListEnumerator(IMetaLink_List collection) {
      collectionRef = collection;
      currentIndex = -1;
      currentObject = null;
      currentSize = collectionRef.Count;
    }

    // Type-safe iterator Current
    public IMetaLink Current {
      get {
        if (currentIndex == -1)
          throw new InvalidOperationException("Enumeration not started.");
        if (currentIndex > currentSize - 1)
          throw new InvalidOperationException("Enumeration finished.");
        if (currentObject == null)
          throw new InvalidOperationException("Collection modified.");
        return (IMetaLink)currentObject;
      }
    }

    // Type-unsafe IEnumerator.Current
    object IEnumerator.Current {
      get {
        return Current;
      }
    }

    /// <summary>
    /// With a snapshot of 3 at index 1, an Add makes the size 4. The move then fails, even though
    /// index 2 exists, and Current afterwards throws "Collection modified".
    /// </summary>
    public bool MoveNext() {
      int size = collectionRef.Count;
      bool moveOkay = (currentIndex+1  < size) && (size == currentSize);
      if (moveOkay) {
        currentIndex++;
        currentObject = collectionRef[currentIndex];
      } else {
        currentObject = null;
      }
      return moveOkay;
    }

    /// <summary>
    /// Position is cleared before the size check, so the enumerator has already been reset when the
    /// exception is thrown.
    /// </summary>
    public void Reset() {
      currentIndex = -1;
      currentObject = null;
      if (collectionRef.Count != currentSize) {
	      throw new InvalidOperationException("Collection modified.");
      }
    }

    /// <summary>
    /// Only clears the position; the list and its native memory are untouched.
    /// </summary>
    public void Dispose() {
        currentIndex = -1;
        currentObject = null;
    }
  }

  /// <summary>
  /// Unlike most members, no pending native exception is checked after this call.
  /// </summary>
  public void Clear() {
    ZenvoLinPINVOKE.IMetaLink_List_Clear(swigCPtr);
  }

  /// <summary>
  /// The element's handle is passed rather than the wrapper. A null element goes across as a zero
  /// pointer.
  /// </summary>
  public void Add(IMetaLink x) {
    ZenvoLinPINVOKE.IMetaLink_List_Add(swigCPtr, IMetaLink.getCPtr(x));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  private uint size() {
    uint ret = ZenvoLinPINVOKE.IMetaLink_List_size(swigCPtr);
    return ret;
  }

  private uint capacity() {
    uint ret = ZenvoLinPINVOKE.IMetaLink_List_capacity(swigCPtr);
    return ret;
  }

  private void reserve(uint n) {
    ZenvoLinPINVOKE.IMetaLink_List_reserve(swigCPtr, n);
  }

  /// <summary>
  /// A new native list that this wrapper owns and deletes on Dispose.
  /// </summary>
  public IMetaLink_List() : this(ZenvoLinPINVOKE.new_IMetaLink_List__SWIG_0(), true) {
  }

  /// <summary>
  /// A null other is passed as a zero handle; any native error is rethrown before the constructor
  /// returns.
  /// </summary>
  public IMetaLink_List(IMetaLink_List other) : this(ZenvoLinPINVOKE.new_IMetaLink_List__SWIG_1(IMetaLink_List.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public IMetaLink_List(int capacity) : this(ZenvoLinPINVOKE.new_IMetaLink_List__SWIG_2(capacity), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A zero pointer becomes null. Otherwise the wrapper owns the returned pointer. The pending
  /// check runs after wrapping, so if it throws, the new wrapper is left to its finalizer.
  /// </summary>
  private IMetaLink getitemcopy(int index) {
    IntPtr cPtr = ZenvoLinPINVOKE.IMetaLink_List_getitemcopy(swigCPtr, index);
    IMetaLink ret = (cPtr == IntPtr.Zero) ? null : new IMetaLink(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private IMetaLink getitem(int index) {
    IntPtr cPtr = ZenvoLinPINVOKE.IMetaLink_List_getitem(swigCPtr, index);
    IMetaLink ret = (cPtr == IntPtr.Zero) ? null : new IMetaLink(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void setitem(int index, IMetaLink val) {
    ZenvoLinPINVOKE.IMetaLink_List_setitem(swigCPtr, index, IMetaLink.getCPtr(val));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// values is passed by handle. The source list stays owned by its own wrapper.
  /// </summary>
  public void AddRange(IMetaLink_List values) {
    ZenvoLinPINVOKE.IMetaLink_List_AddRange(swigCPtr, IMetaLink_List.getCPtr(values));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The returned list is a separate native object owned by the new wrapper and must be disposed on
  /// its own.
  /// </summary>
  public IMetaLink_List GetRange(int index, int count) {
    IntPtr cPtr = ZenvoLinPINVOKE.IMetaLink_List_GetRange(swigCPtr, index, count);
    IMetaLink_List ret = (cPtr == IntPtr.Zero) ? null : new IMetaLink_List(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Insert(int index, IMetaLink x) {
    ZenvoLinPINVOKE.IMetaLink_List_Insert(swigCPtr, index, IMetaLink.getCPtr(x));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public void InsertRange(int index, IMetaLink_List values) {
    ZenvoLinPINVOKE.IMetaLink_List_InsertRange(swigCPtr, index, IMetaLink_List.getCPtr(values));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public void RemoveAt(int index) {
    ZenvoLinPINVOKE.IMetaLink_List_RemoveAt(swigCPtr, index);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public void RemoveRange(int index, int count) {
    ZenvoLinPINVOKE.IMetaLink_List_RemoveRange(swigCPtr, index, count);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Static; the native side builds the list from value's handle, and the caller owns the result.
  /// </summary>
  public static IMetaLink_List Repeat(IMetaLink value, int count) {
    IntPtr cPtr = ZenvoLinPINVOKE.IMetaLink_List_Repeat(IMetaLink.getCPtr(value), count);
    IMetaLink_List ret = (cPtr == IntPtr.Zero) ? null : new IMetaLink_List(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// No pending exception check follows this overload, unlike Reverse(index, count).
  /// </summary>
  public void Reverse() {
    ZenvoLinPINVOKE.IMetaLink_List_Reverse__SWIG_0(swigCPtr);
  }

  public void Reverse(int index, int count) {
    ZenvoLinPINVOKE.IMetaLink_List_Reverse__SWIG_1(swigCPtr, index, count);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetRange(int index, IMetaLink_List values) {
    ZenvoLinPINVOKE.IMetaLink_List_SetRange(swigCPtr, index, IMetaLink_List.getCPtr(values));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

    /// <summary>
    /// Zero after Dispose; every member passes it to native code unchanged.
    /// </summary>
    private HandleRef swigCPtr;
    /// <summary>
    /// Protected, so subclasses can see whether this wrapper will delete the native list.
    /// </summary>
    protected bool swigCMemOwn;

}

}
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Wraps a native composer that turns a list of ISetValue into one ISetValue and back. Dispose is
/// virtual and also suppresses finalization itself, so the finalizer just calls it.
/// </summary>
public class IMultiChoiceComposer : IDisposable {
  internal IMultiChoiceComposer(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IMultiChoiceComposer obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IMultiChoiceComposer() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_IMultiChoiceComposer(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// A zero native result becomes null; otherwise the returned ISetValue owns its pointer.
  /// </summary>
  public virtual ISetValue composeMultipleSelections(ISetValue_List selections) {
    IntPtr cPtr = ZenvoLinPINVOKE.IMultiChoiceComposer_composeMultipleSelections(swigCPtr, ISetValue_List.getCPtr(selections));
    ISetValue ret = (cPtr == IntPtr.Zero) ? null : new ISetValue(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The result is wrapped without a zero check, so this never returns null even if native code
  /// returns no list. The caller owns the returned list.
  /// </summary>
  public virtual ISetValue_List decomposeMultipleSelections(ISetValue composedSelections) {
    ISetValue_List ret = new ISetValue_List(ZenvoLinPINVOKE.IMultiChoiceComposer_decomposeMultipleSelections(swigCPtr, ISetValue.getCPtr(composedSelections)), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

    private HandleRef swigCPtr;
    private bool swigCMemOwnBase;

}

}
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Exposes only construction and disposal of a native condition object; its use lies in being
/// passed by handle to native calls.
/// </summary>
public class IntegerFilterCondition : IDisposable {
  internal IntegerFilterCondition(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IntegerFilterCondition obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IntegerFilterCondition() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_IntegerFilterCondition(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Creates a native instance that this wrapper owns and deletes on Dispose.
  /// </summary>
  public IntegerFilterCondition() : this(ZenvoLinPINVOKE.new_IntegerFilterCondition(), true) {
  }

    private HandleRef swigCPtr;
    private bool swigCMemOwnBase;

}

}
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Wraps a native operation whose single query returns an int handle.
/// </summary>
public class IntHandleRemovalOperation : IDisposable {
  internal IntHandleRemovalOperation(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IntHandleRemovalOperation obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IntHandleRemovalOperation() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_IntHandleRemovalOperation(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Any native error is rethrown before the int is returned, so a caller never sees a value from a
  /// failed call.
  /// </summary>
  public virtual int getHandleForRemoval() {
    int ret = ZenvoLinPINVOKE.IntHandleRemovalOperation_getHandleForRemoval(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

    private HandleRef swigCPtr;
    private bool swigCMemOwnBase;

}

}
