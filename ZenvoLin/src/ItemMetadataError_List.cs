/*
 * Presents a native list of IItemMetaDataError as a managed list. The indexer, Count, Capacity,
 * range edits and enumeration all forward to ZenvoLinPINVOKE functions on one native handle, and
 * most calls rethrow any exception the native side left pending. Constructors that take a managed
 * sequence first create an empty native list and then add each element in order. CopyTo and
 * ToArray read elements one at a time through getitemcopy, while the indexer and the enumerator
 * use getitem. The nested enumerator detects a change in Count between steps, but not a change to
 * an element.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

public class ItemMetadataError_List : IDisposable, IEnumerable<ZenvoLin.IItemMetaDataError>, System.Collections.IEnumerable
{
  /// <summary>
  /// Native list handle. Dispose sets it to zero.
  /// </summary>
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal ItemMetadataError_List(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ItemMetadataError_List obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ItemMetadataError_List() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      // The native list is deleted only while owned. Ownership is cleared first, so a repeated
      // Dispose skips the delete.
      if (swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        ZenvoLinPINVOKE.delete_ItemMetadataError_List(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }
  }

  /// <summary>
  /// The native list is created by this() before c is checked. Every element must be an
  /// IItemMetaDataError, or the cast in the foreach throws InvalidCastException.
  /// </summary>
  public ItemMetadataError_List(System.Collections.IEnumerable c) : this() {
    if (c == null) {
      throw new ArgumentNullException("c");
    }
    foreach (IItemMetaDataError element in c) {
      this.Add(element);
    }
  }

  /// <summary>
  /// Works like the untyped constructor, but needs no per-element cast.
  /// </summary>
  public ItemMetadataError_List(IEnumerable<ZenvoLin.IItemMetaDataError> c) : this() {
    if (c == null) {
      throw new ArgumentNullException("c");
    }
    foreach (IItemMetaDataError element in c) {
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
  /// Both accessors call the native getitem and setitem. Any native error comes back as a rethrown
  /// pending exception.
  /// </summary>
  public IItemMetaDataError this[int index]  {
    get {
      return getitem(index);
    }
    set {
      setitem(index, value);
    }
  }

  public int Capacity {
    get {
      return (int)capacity();
    }
    set {
      // Capacity can grow but cannot drop below the element count. Example: with 5 elements,
      // setting 3 throws ArgumentOutOfRangeException, while setting 10 reserves room for 10.
      if (value < size())
        throw new ArgumentOutOfRangeException("Capacity");
      reserve((uint)value);
    }
  }

  public int Count {
    get {
      // The native size is unsigned, and the cast assumes it fits in an int.
      return (int)size();
    }
  }

  public bool IsSynchronized {
    get {
      return false;
    }
  }

  public void CopyTo(IItemMetaDataError[] array)
  {
    // Copies every element to the start of array.
    CopyTo(0, array, 0, this.Count);
  }

  public void CopyTo(IItemMetaDataError[] array, int arrayIndex)
  {
    CopyTo(0, array, arrayIndex, this.Count);
  }

  public void CopyTo(int index, IItemMetaDataError[] array, int arrayIndex, int count)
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
    // Checks the bounds of both source and target. Example: with Count 5, index 2 and count 4 give
    // 6 > 5, so it throws. With Count 5, index 1, count 4, arrayIndex 2 and an array of length 6,
    // the checks give 5 <= 5 and 6 <= 6, so the copy goes ahead.
    if (index+count > this.Count || arrayIndex+count > array.Length)
      throw new ArgumentException("Number of elements to copy is too large.");
    for (int i=0; i<count; i++)
      array.SetValue(getitemcopy(index+i), arrayIndex+i);
  }

  public IItemMetaDataError[] ToArray() {
    // The array is sized from Count and filled starting at index 0.
    IItemMetaDataError[] array = new IItemMetaDataError[this.Count];
    this.CopyTo(array);
    return array;
  }

  /// <summary>
  /// All three GetEnumerator forms return the same nested enumerator type. foreach binds to the
  /// public overload, which returns the concrete type.
  /// </summary>
  IEnumerator<ZenvoLin.IItemMetaDataError> global::System.Collections.Generic.IEnumerable<ZenvoLin.IItemMetaDataError>.GetEnumerator() {
    return new ItemMetadataError_ListEnumerator(this);
  }

  System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
    return new ItemMetadataError_ListEnumerator(this);
  }

  public ItemMetadataError_ListEnumerator GetEnumerator() {
    return new ItemMetadataError_ListEnumerator(this);
  }

  // Type-safe enumerator
  /// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
  /// whenever the collection is modified. This has been done for changes in the size of the
  /// collection but not when one of the elements of the collection is modified as it is a bit
  /// tricky to detect unmanaged code that modifies the collection under our feet.
  public sealed class ItemMetadataError_ListEnumerator : System.Collections.Generic.IEnumerator<ZenvoLin.IItemMetaDataError>, System.IDisposable, System.Collections.IEnumerator
   {
    /// <summary>
    /// collectionRef is the live list. currentSize holds Count as it was when the enumerator was
    /// created, and MoveNext compares against it. currentIndex of -1 means enumeration has not
    /// started.
    /// </summary>
    private ItemMetadataError_List collectionRef;
    private int currentIndex;
    private object currentObject;
    private int currentSize;

    public ItemMetadataError_ListEnumerator(ItemMetadataError_List collection) {
      collectionRef = collection;
      currentIndex = -1;
      currentObject = null;
      currentSize = collectionRef.Count;
    }

    // Type-safe iterator Current
    /// <exception cref="InvalidOperationException">
    /// Raised if the enumeration was not started or has already terminated.
    /// </exception>
    public IItemMetaDataError Current {
      get {
        // The checks run in order: not started, past the end, then no current element.
        // currentObject is null after a MoveNext that returned false, so Current throws in that
        // state.
        if (currentIndex == -1)
          throw new InvalidOperationException("Enumeration not started.");
        if (currentIndex > currentSize - 1)
          throw new InvalidOperationException("Enumeration finished.");
        if (currentObject == null)
          throw new InvalidOperationException("Collection modified.");
        return (IItemMetaDataError)currentObject;
      }
    }

    // Type-unsafe IEnumerator.Current
    object System.Collections.IEnumerator.Current {
      get {
        return Current;
      }
    }

    /// <exception cref="InvalidOperationException">
    /// Raised when collection is modified. This has been done for changes in the size of the
    /// collection but not when one of the elements of the collection is modified as it is a bit
    /// tricky to detect unmanaged code that modifies the collection under our feet.
    /// </exception>
    public bool MoveNext() {
      int size = collectionRef.Count;
      // Advances only if another element exists and Count still equals the snapshot. Example: with
      // 3 elements, after the third step currentIndex is 2, and 3 < 3 fails, so it returns false.
      // If an element was added mid-loop, size 4 differs from 3, so it also returns false rather
      // than throwing.
      bool moveOkay = (currentIndex+1 < size) && (size == currentSize);
      if (moveOkay) {
        currentIndex++;
        // Each element is fetched through the indexer at every step, not read in advance.
        currentObject = collectionRef[currentIndex];
      } else {
        currentObject = null;
      }
      return moveOkay;
    }

    public void Reset() {
      currentIndex = -1;
      currentObject = null;
      // The position is cleared before the size check, so even when this throws, the enumerator is
      // back at the start.
      if (collectionRef.Count != currentSize) {
        throw new InvalidOperationException("Collection modified.");
      }
    }

    public void Dispose() {
        // Disposing only clears the position; it releases nothing native.
        currentIndex = -1;
        currentObject = null;
    }
  }

  public void Clear() {
    ZenvoLinPINVOKE.ItemMetadataError_List_Clear(swigCPtr);
  }

  public void Add(IItemMetaDataError x) {
    // The element's native pointer is passed to the native list. A null x becomes a zero pointer
    // through getCPtr.
    ZenvoLinPINVOKE.ItemMetadataError_List_Add(swigCPtr, IItemMetaDataError.getCPtr(x));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  private uint size() {
    uint ret = ZenvoLinPINVOKE.ItemMetadataError_List_size(swigCPtr);
    return ret;
  }

  private uint capacity() {
    uint ret = ZenvoLinPINVOKE.ItemMetadataError_List_capacity(swigCPtr);
    return ret;
  }

  private void reserve(uint n) {
    ZenvoLinPINVOKE.ItemMetadataError_List_reserve(swigCPtr, n);
  }

  /// <summary>
  /// Creates an empty owned native list. The sequence constructors chain to this one.
  /// </summary>
  public ItemMetadataError_List() : this(ZenvoLinPINVOKE.new_ItemMetadataError_List__SWIG_0(), true) {
  }

  /// <summary>
  /// Builds a new owned native list from other. Any native error is thrown after the wrapper
  /// exists.
  /// </summary>
  public ItemMetadataError_List(ItemMetadataError_List other) : this(ZenvoLinPINVOKE.new_ItemMetadataError_List__SWIG_1(ItemMetadataError_List.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public ItemMetadataError_List(int capacity) : this(ZenvoLinPINVOKE.new_ItemMetadataError_List__SWIG_2(capacity), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  private IItemMetaDataError getitemcopy(int index) {
    IntPtr cPtr = ZenvoLinPINVOKE.ItemMetadataError_List_getitemcopy(swigCPtr, index);
    // getitemcopy and getitem both wrap a non-zero result with ownership, so each returned wrapper
    // deletes its native object when disposed or finalized. A zero pointer becomes null.
    IItemMetaDataError ret = (cPtr == IntPtr.Zero) ? null : new IItemMetaDataError(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private IItemMetaDataError getitem(int index) {
    IntPtr cPtr = ZenvoLinPINVOKE.ItemMetadataError_List_getitem(swigCPtr, index);
    IItemMetaDataError ret = (cPtr == IntPtr.Zero) ? null : new IItemMetaDataError(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void setitem(int index, IItemMetaDataError val) {
    ZenvoLinPINVOKE.ItemMetadataError_List_setitem(swigCPtr, index, IItemMetaDataError.getCPtr(val));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public void AddRange(ItemMetadataError_List values) {
    ZenvoLinPINVOKE.ItemMetadataError_List_AddRange(swigCPtr, ItemMetadataError_List.getCPtr(values));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public ItemMetadataError_List GetRange(int index, int count) {
    IntPtr cPtr = ZenvoLinPINVOKE.ItemMetadataError_List_GetRange(swigCPtr, index, count);
    // Returns a new owned list, or null if the native side returns a zero pointer.
    ItemMetadataError_List ret = (cPtr == IntPtr.Zero) ? null : new ItemMetadataError_List(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Insert(int index, IItemMetaDataError x) {
    ZenvoLinPINVOKE.ItemMetadataError_List_Insert(swigCPtr, index, IItemMetaDataError.getCPtr(x));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public void InsertRange(int index, ItemMetadataError_List values) {
    ZenvoLinPINVOKE.ItemMetadataError_List_InsertRange(swigCPtr, index, ItemMetadataError_List.getCPtr(values));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public void RemoveAt(int index) {
    ZenvoLinPINVOKE.ItemMetadataError_List_RemoveAt(swigCPtr, index);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public void RemoveRange(int index, int count) {
    ZenvoLinPINVOKE.ItemMetadataError_List_RemoveRange(swigCPtr, index, count);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public static ItemMetadataError_List Repeat(IItemMetaDataError value, int count) {
    IntPtr cPtr = ZenvoLinPINVOKE.ItemMetadataError_List_Repeat(IItemMetaDataError.getCPtr(value), count);
    // This static method returns a new owned list built natively from value and count, or null for
    // a zero pointer.
    ItemMetadataError_List ret = (cPtr == IntPtr.Zero) ? null : new ItemMetadataError_List(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Reverse() {
    ZenvoLinPINVOKE.ItemMetadataError_List_Reverse__SWIG_0(swigCPtr);
  }

  public void Reverse(int index, int count) {
    ZenvoLinPINVOKE.ItemMetadataError_List_Reverse__SWIG_1(swigCPtr, index, count);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetRange(int index, ItemMetadataError_List values) {
    ZenvoLinPINVOKE.ItemMetadataError_List_SetRange(swigCPtr, index, ItemMetadataError_List.getCPtr(values));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
