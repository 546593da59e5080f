/*
 * Presents a native list of IField objects as a managed collection with indexing, range operations
 * and enumeration. Every read or write goes through a native call on the held handle, and the
 * managed side keeps no copy of the elements, so Count, indexing and enumeration query native
 * state each time. Elements read out come back as new IField wrappers that own their native
 * object, while elements passed in are given only as raw handles. Most calls rethrow native errors
 * through the pending-exception check, and disposal frees the native list only when this wrapper
 * owns it.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

namespace ZenvoLin {

public class IField_List : IDisposable, IEnumerable<IField>, IEnumerable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Set for lists this wrapper created or was handed to own; it is cleared before the native
  /// delete so the list is never freed twice.
  /// </summary>
  protected bool swigCMemOwn;

  internal IField_List(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IField_List obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IField_List() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_IField_List(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

    /// <summary>
    /// Starts from an empty owned native list and appends each element in order; an element of the
    /// untyped sequence that is not an IField fails the foreach cast with an InvalidCastException.
    /// </summary>
    public IField_List(IEnumerable c) : this() {
      if (c == null)
        throw new ArgumentNullException("c");
      foreach (IField element in c) {
        this.Add(element);
      }
    }

    public IField_List(IEnumerable<IField> c) : this() {
      if (c == null)
        throw new ArgumentNullException("c");
      foreach (IField element in c) {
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
    /// Both accessors go straight to native code, and any error the native side reports for the
    /// index surfaces through the pending-exception check.
    /// </summary>
    public IField this[int index]  {
      get {
        return getitem(index);
      }
      set {
        setitem(index, value);
      }
    }

    /// <summary>
    /// The setter rejects a capacity below the current element count (for example, a list of 5
    /// refuses 3) and otherwise passes the value to reserve unchanged.
    /// </summary>
    public int Capacity {
      get {
        return (int)capacity();
      } 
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

    public void CopyTo(IField[] array)
    {
      CopyTo(0, array, 0, this.Count);
    }

    public void CopyTo(IField[] array, int arrayIndex)
    {
      CopyTo(0, array, arrayIndex, this.Count);
    }

    /// <summary>
    /// All checks run before any copying, so a rejected call leaves the array untouched. With Count
    /// 4, index 1 and count 3 copies elements 1 to 3 into array[arrayIndex] onward, while count 4
    /// throws because 1+4 exceeds 4. Each slot receives a new wrapper from getitemcopy.
    /// </summary>
    public void CopyTo(int index, IField[] array, int arrayIndex, int count)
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
    /// Sizes the array from Count at the time of the call and then fills it through CopyTo.
    /// </summary>
    public IField[] ToArray() {
      IField[] array = new IField[this.Count];
      this.CopyTo(array);
      return array;
    }

#region IEnumerable<IField> Support
  IEnumerator<IField> IEnumerable<IField>.GetEnumerator() {
    return new IField_ListEnumerator(this);
  }

  System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
    return new IField_ListEnumerator(this);
  }

  /// <summary>
  /// The public strongly typed overload lets foreach use this enumerator directly; both interface
  /// versions return the same enumerator type.
  /// </summary>
  public IField_ListEnumerator GetEnumerator() {
    return new IField_ListEnumerator(this);
  }

  /// <summary>
  /// Walks the list by index, re-reading Count on each step. It records the size at creation and
  /// refuses to move once the native list reports a different size, so adding or removing elements
  /// ends the walk instead of reading past the new end.
  /// </summary>
  public sealed class IField_ListEnumerator : System.Collections.Generic.IEnumerator<IField>, IDisposable, System.Collections.IEnumerator {
  
    private IField_List collectionRef;
    private int currentIndex;
    private object currentObject;
    private int currentSize;
  
    public IField_ListEnumerator(IField_List collection) {
      collectionRef = collection;
      // An index of -1 means MoveNext has not been called yet, and Current throws in that state.
      currentIndex = -1;
      currentObject = null;
      currentSize = collectionRef.Count;
    }
  
    /// <summary>
    /// Checks run in order: an index of -1 means not started, an index past the recorded size means
    /// finished, and a null object is what MoveNext leaves behind after any refused move.
    /// </summary>
    public IField Current {
      get {
        if (currentIndex == -1)
          throw new System.InvalidOperationException("Enumeration not started.");
        if (currentIndex > currentSize - 1)
          throw new System.InvalidOperationException("Enumeration finished.");
        if (currentObject == null)
          throw new System.InvalidOperationException("Collection modified.");
        return (IField)currentObject;
      }
    }
  
    object System.Collections.IEnumerator.Current {
      get {
        return Current;
      }
    }
  
    /// <summary>
    /// Created on a list of 3, the fourth call fails because 3 &lt; 3 is false; if an element was
    /// added after creation, the next call fails because size 4 no longer equals the recorded 3.
    /// The index advances only on success.
    /// </summary>
    public bool MoveNext() {
      int size = collectionRef.Count;
      bool moveOkay = (currentIndex+1 < size) && (size == currentSize);
      if (moveOkay) {
        currentIndex++;
        currentObject = collectionRef[currentIndex];
      } else {
        currentObject = null;
      }
      return moveOkay;
    }
  
    /// <summary>
    /// Position is cleared before the size check, so the enumerator is rewound even when the
    /// exception is thrown; the recorded size is never refreshed.
    /// </summary>
    public void Reset() {
      currentIndex = -1;
      currentObject = null;
      if (collectionRef.Count != currentSize) {
        throw new System.InvalidOperationException("Collection modified.");
      }
    }    

    /// <summary>
    /// Only resets the position, because the enumerator holds no native resource of its own.
    /// </summary>
    public void Dispose() {
        currentIndex = -1;
		    currentObject = null;
		}
  }    
#endregion

  /// <summary>
  /// Unlike most members, Clear and the parameterless Reverse do not check for a pending native
  /// exception.
  /// </summary>
  public void Clear() {
    ZenvoLinPINVOKE.IField_List_Clear(swigCPtr);
  }

  /// <summary>
  /// Only the element's handle is passed, so a null element reaches native code as a null pointer.
  /// </summary>
  public void Add(IField x) {
    ZenvoLinPINVOKE.IField_List_Add(swigCPtr, IField.getCPtr(x));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// size, capacity and reserve stay private; callers use Count and Capacity, which convert between
  /// int and the native unsigned count.
  /// </summary>
  private uint size() {
    uint ret = ZenvoLinPINVOKE.IField_List_size(swigCPtr);
    return ret;
  }

  private uint capacity() {
    uint ret = ZenvoLinPINVOKE.IField_List_capacity(swigCPtr);
    return ret;
  }

  private void reserve(uint n) {
    ZenvoLinPINVOKE.IField_List_reserve(swigCPtr, n);
  }

  /// <summary>
  /// Creates an empty native list owned by this wrapper; the constructors that take a sequence
  /// build on it.
  /// </summary>
  public IField_List() : this(ZenvoLinPINVOKE.new_IField_List__SWIG_0(), true) {
  }

  /// <summary>
  /// Builds a new owned native list from other; a null other reaches native code as a zero handle
  /// through getCPtr.
  /// </summary>
  public IField_List(IField_List other) : this(ZenvoLinPINVOKE.new_IField_List__SWIG_1(IField_List.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The argument goes to native code as a capacity, not as an element count.
  /// </summary>
  public IField_List(int capacity) : this(ZenvoLinPINVOKE.new_IField_List__SWIG_2(capacity), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Used by CopyTo; like getitem, it wraps the returned pointer in an owning IField and maps a
  /// zero pointer to null.
  /// </summary>
  private IField getitemcopy(int index) {
    IntPtr cPtr = ZenvoLinPINVOKE.IField_List_getitemcopy(swigCPtr, index);
    IField ret = (cPtr == IntPtr.Zero) ? null : new IField(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private IField getitem(int index) {
    IntPtr cPtr = ZenvoLinPINVOKE.IField_List_getitem(swigCPtr, index);
    IField ret = (cPtr == IntPtr.Zero) ? null : new IField(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void setitem(int index, IField val) {
    ZenvoLinPINVOKE.IField_List_setitem(swigCPtr, index, IField.getCPtr(val));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public void AddRange(IField_List values) {
    ZenvoLinPINVOKE.IField_List_AddRange(swigCPtr, IField_List.getCPtr(values));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The result is a new wrapper that owns the returned native list; a zero pointer from native
  /// code yields null.
  /// </summary>
  public IField_List GetRange(int index, int count) {
    IntPtr cPtr = ZenvoLinPINVOKE.IField_List_GetRange(swigCPtr, index, count);
    IField_List ret = (cPtr == IntPtr.Zero) ? null : new IField_List(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Insert(int index, IField x) {
    ZenvoLinPINVOKE.IField_List_Insert(swigCPtr, index, IField.getCPtr(x));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public void InsertRange(int index, IField_List values) {
    ZenvoLinPINVOKE.IField_List_InsertRange(swigCPtr, index, IField_List.getCPtr(values));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public void RemoveAt(int index) {
    ZenvoLinPINVOKE.IField_List_RemoveAt(swigCPtr, index);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public void RemoveRange(int index, int count) {
    ZenvoLinPINVOKE.IField_List_RemoveRange(swigCPtr, index, count);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Static, so it needs no existing list; it returns an owning wrapper, or null when native code
  /// returns a zero pointer.
  /// </summary>
  public static IField_List Repeat(IField value, int count) {
    IntPtr cPtr = ZenvoLinPINVOKE.IField_List_Repeat(IField.getCPtr(value), count);
    IField_List ret = (cPtr == IntPtr.Zero) ? null : new IField_List(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Reverse() {
    ZenvoLinPINVOKE.IField_List_Reverse__SWIG_0(swigCPtr);
  }

  /// <summary>
  /// This ranged overload checks for native errors, since index and count can fall outside the
  /// list, while the parameterless Reverse does not.
  /// </summary>
  public void Reverse(int index, int count) {
    ZenvoLinPINVOKE.IField_List_Reverse__SWIG_1(swigCPtr, index, count);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetRange(int index, IField_List values) {
    ZenvoLinPINVOKE.IField_List_SetRange(swigCPtr, index, IField_List.getCPtr(values));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
