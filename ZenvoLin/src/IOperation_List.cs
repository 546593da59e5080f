/*
 * Presents a native list of operations as a .NET list. Indexing, counting, copying, enumeration
 * and range edits are each forwarded to a native call through the handle in swigCPtr. Elements
 * come back as fresh IOperation wrappers created on every read, so two reads of one index give two
 * distinct managed objects. The nested enumerator reads through the indexer and snapshots Count
 * when it is created, so it can notice size changes. Native errors are reported through
 * SWIGPendingException, which is checked after most calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

namespace ZenvoLin {
public class IOperation_List : IDisposable, System.Collections.Generic.IEnumerable<IOperation> {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal IOperation_List(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IOperation_List obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IOperation_List() {
    // The finalizer passes false; Dispose(bool) does not look at the flag and frees the native
    // list the same way on both paths.
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Clearing swigCMemOwn and the handle under the lock turns any later call, from the finalizer or
  /// from user code, into a no-op.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IOperation_List(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// Starts from an empty native list through the parameterless constructor and appends each
  /// element. The foreach casts each item to IOperation, so an element of another type throws
  /// InvalidCastException.
  /// </summary>
  public IOperation_List(System.Collections.IEnumerable c) : this() {
    if (c == null)
      throw new ArgumentNullException("c");
    foreach (IOperation element in c) {
      this.Add(element);
    }
  }

  /// <summary>
  /// Same as the non-generic overload, but without the per-element cast.
  /// </summary>
  public IOperation_List(System.Collections.Generic.IEnumerable<IOperation> c) : this() {
    if (c == null)
      throw new ArgumentNullException("c");
    foreach (IOperation element in c) {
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
  /// There is no range check here; the index goes unchanged to getitem or setitem.
  /// </summary>
  public IOperation this[int index]  {
    get {
      return getitem(index);
    }
    set {
      setitem(index, value);
    }
  }

  /// <summary>
  /// Count and Capacity both cast the native unsigned sizes to int.
  /// </summary>
  public int Capacity {
    get {
      return (int)capacity();
    }
    // value < size() compares an int with a uint by widening both to long, so any negative value
    // throws. For example, with 3 elements a value of 2 throws, while 10 reserves room for 10.
    set {
      if (value < size())
        throw new ArgumentOutOfRangeException("Capacity");
      reserve((uint)value);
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

  /// <summary>
  /// Both short overloads copy the whole list from index 0, so the array from arrayIndex onward
  /// must hold Count elements.
  /// </summary>
  public void CopyTo(IOperation[] array)
  {
    CopyTo(0, array, 0, this.Count);
  }

  public void CopyTo(IOperation[] array, int arrayIndex)
  {
    CopyTo(0, array, arrayIndex, this.Count);
  }

  public void CopyTo(int index, IOperation[] array, int arrayIndex, int count)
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
    // Example: with Count 4, index 2 and count 3 give 5 > 4 and throw. Copying 3 elements into an
    // array of length 5 at arrayIndex 3 gives 6 > 5 and also throws.
    if (index+count > this.Count || arrayIndex+count > array.Length)
      throw new ArgumentException("Number of elements to copy is too large.");
    // Elements are fetched one at a time with getitemcopy, not with the indexer's getitem.
    for (int i=0; i<count; i++)
      array.SetValue(getitemcopy(index+i), arrayIndex+i);
  }

  /// <summary>
  /// The array is sized from Count read once; CopyTo then reads Count again to fill it.
  /// </summary>
  public IOperation[] ToArray() {
    IOperation[] array = new IOperation[this.Count];
    this.CopyTo(array);
    return array;
  }

  System.Collections.Generic.IEnumerator<IOperation> System.Collections.Generic.IEnumerable<IOperation>.GetEnumerator() {
    return new IOperation_ListEnumerator(this);
  }

  System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
    return new IOperation_ListEnumerator(this);
  }

  /// <summary>
  /// A foreach over a variable of this type binds to this public overload; the two explicit
  /// implementations above return the same enumerator to interface callers.
  /// </summary>
  public IOperation_ListEnumerator GetEnumerator() {
    return new IOperation_ListEnumerator(this);
  }

  // Type-safe enumerator
  /// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
  /// whenever the collection is modified. This has been done for changes in the size of the
  /// collection but not when one of the elements of the collection is modified as it is a bit
  /// tricky to detect unmanaged code that modifies the collection under our feet.
  public sealed class IOperation_ListEnumerator : System.Collections.Generic.IEnumerator<IOperation>, System.Collections.IEnumerator {
    private IOperation_List collectionRef;
    private int currentIndex;
    /// <summary>
    /// Holds the element fetched by the last successful MoveNext; it is null after a failed move.
    /// </summary>
    private object currentObject;
    /// <summary>
    /// Count captured at construction; MoveNext and Reset compare against it to detect additions or
    /// removals.
    /// </summary>
    private int currentSize;

    public IOperation_ListEnumerator(IOperation_List collection) {
      collectionRef = collection;
      // -1 means the enumerator is before the first element; Current throws until a MoveNext
      // succeeds.
      currentIndex = -1;
      currentObject = null;
      currentSize = collectionRef.Count;
    }

    // Type-safe iterator Current
    public IOperation Current {
      get {
        if (currentIndex == -1)
          throw new InvalidOperationException("Enumeration not started.");
        if (currentIndex > currentSize - 1)
          throw new InvalidOperationException("Enumeration finished.");
        // This is reached after any MoveNext that returned false, including the normal end of the
        // list, because MoveNext then clears currentObject.
        if (currentObject == null)
          throw new InvalidOperationException("Collection modified.");
        return (IOperation)currentObject;
      }
    }

    // Type-unsafe IEnumerator.Current
    object System.Collections.IEnumerator.Current {
      get {
        return Current;
      }
    }

    public bool MoveNext() {
      int size = collectionRef.Count;
      // Moves only when another element exists and the size still matches the snapshot. For
      // example, with a snapshot of 2, an Add makes the size 3, so MoveNext returns false even at
      // index 0.
      bool moveOkay = (currentIndex+1 < size) && (size == currentSize);
      if (moveOkay) {
        currentIndex++;
        // Each step goes through the indexer, which creates a new wrapper for the element.
        currentObject = collectionRef[currentIndex];
      } 
      else {
        currentObject = null;
      }
      return moveOkay;
    }

    /// <summary>
    /// State is cleared before the size check, so even when Reset throws, the enumerator is back
    /// before the first element.
    /// </summary>
    public void Reset() {
      currentIndex = -1;
      currentObject = null;
      if (collectionRef.Count != currentSize) {
        throw new InvalidOperationException("Collection modified.");
      }
    }

    /// <summary>
    /// Releases only the enumerator's own state; the list and its native handle are left untouched.
    /// </summary>
    public void Dispose() {
      currentIndex = -1;
      currentObject = null;
    }
  }

  public void Clear() {
    ZenvoLinPINVOKE.IOperation_List_Clear(swigCPtr);
  }

  public void Add(IOperation x) {
    // A null x is passed to native code as a zero handle through getCPtr.
    ZenvoLinPINVOKE.IOperation_List_Add(swigCPtr, IOperation.getCPtr(x));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  private uint size() {
    uint ret = ZenvoLinPINVOKE.IOperation_List_size(swigCPtr);
    return ret;
  }

  private uint capacity() {
    uint ret = ZenvoLinPINVOKE.IOperation_List_capacity(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Its only caller is the Capacity setter, which has already rejected values below the current
  /// size.
  /// </summary>
  private void reserve(uint n) {
    ZenvoLinPINVOKE.IOperation_List_reserve(swigCPtr, n);
  }

  /// <summary>
  /// Creates an empty native list owned by this wrapper; the collection constructors build on it.
  /// </summary>
  public IOperation_List() : this(ZenvoLinPINVOKE.new_IOperation_List__SWIG_0(), true) {
  }

  /// <summary>
  /// Builds a new native list from other's handle; a null other passes a zero handle.
  /// </summary>
  public IOperation_List(IOperation_List other) : this(ZenvoLinPINVOKE.new_IOperation_List__SWIG_1(IOperation_List.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public IOperation_List(int capacity) : this(ZenvoLinPINVOKE.new_IOperation_List__SWIG_2(capacity), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A zero pointer becomes null; any other pointer is wrapped with ownership true, as getitem
  /// does.
  /// </summary>
  private IOperation getitemcopy(int index) {
    IntPtr cPtr = ZenvoLinPINVOKE.IOperation_List_getitemcopy(swigCPtr, index);
    IOperation ret = (cPtr == IntPtr.Zero) ? null : new IOperation(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private IOperation getitem(int index) {
    IntPtr cPtr = ZenvoLinPINVOKE.IOperation_List_getitem(swigCPtr, index);
    IOperation ret = (cPtr == IntPtr.Zero) ? null : new IOperation(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void setitem(int index, IOperation val) {
    ZenvoLinPINVOKE.IOperation_List_setitem(swigCPtr, index, IOperation.getCPtr(val));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public void AddRange(IOperation_List values) {
    ZenvoLinPINVOKE.IOperation_List_AddRange(swigCPtr, IOperation_List.getCPtr(values));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns a new owning list, or null if native code returns a zero pointer.
  /// </summary>
  public IOperation_List GetRange(int index, int count) {
    IntPtr cPtr = ZenvoLinPINVOKE.IOperation_List_GetRange(swigCPtr, index, count);
    IOperation_List ret = (cPtr == IntPtr.Zero) ? null : new IOperation_List(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Insert(int index, IOperation x) {
    ZenvoLinPINVOKE.IOperation_List_Insert(swigCPtr, index, IOperation.getCPtr(x));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public void InsertRange(int index, IOperation_List values) {
    ZenvoLinPINVOKE.IOperation_List_InsertRange(swigCPtr, index, IOperation_List.getCPtr(values));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public void RemoveAt(int index) {
    ZenvoLinPINVOKE.IOperation_List_RemoveAt(swigCPtr, index);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public void RemoveRange(int index, int count) {
    ZenvoLinPINVOKE.IOperation_List_RemoveRange(swigCPtr, index, count);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Builds a new list of count entries of value in one native call; a null value passes a zero
  /// handle.
  /// </summary>
  public static IOperation_List Repeat(IOperation value, int count) {
    IntPtr cPtr = ZenvoLinPINVOKE.IOperation_List_Repeat(IOperation.getCPtr(value), count);
    IOperation_List ret = (cPtr == IntPtr.Zero) ? null : new IOperation_List(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Reverse() {
    ZenvoLinPINVOKE.IOperation_List_Reverse__SWIG_0(swigCPtr);
  }

  public void Reverse(int index, int count) {
    ZenvoLinPINVOKE.IOperation_List_Reverse__SWIG_1(swigCPtr, index, count);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// AddRange, InsertRange and SetRange pass the other list's handle straight to native code; its
  /// elements are not read on the managed side.
  /// </summary>
  public void SetRange(int index, IOperation_List values) {
    ZenvoLinPINVOKE.IOperation_List_SetRange(swigCPtr, index, IOperation_List.getCPtr(values));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
