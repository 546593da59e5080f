/*
 * Exposes a native list of Proxy through a List-like managed API. Each instance holds a handle and
 * an ownership flag, and every operation passes that handle to ZenvoLinPINVOKE. Most calls then
 * check SWIGPendingException.Pending and rethrow any error the native side recorded. The two
 * sequence constructors start from an empty native list and append each element with Add. CopyTo
 * and the enumerator read elements one native call at a time, and the enumerator stops early if
 * Count no longer matches the size it captured when created.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;
using System.Collections;

/// <summary>
/// A managed list of Proxy whose elements live in native memory; every operation goes through
/// ZenvoLinPINVOKE on the handle held here.
/// </summary>
public class Proxy_List : IDisposable, System.Collections.Generic.IEnumerable<Proxy>{
  /// <summary>
  /// Handle to the native list. A HandleRef keeps this wrapper reachable until each native call
  /// returns, so the finalizer cannot free the list during a call. Dispose resets it to a zero
  /// handle.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native list. Dispose clears it before deleting, so the
  /// delete runs at most once.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Adopts an existing native pointer. The public constructors, GetRange and Repeat pass true, so
  /// the new wrapper deletes the list when disposed.
  /// </summary>
  internal Proxy_List(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Gives native calls this list's handle. A null list maps to a zero handle, so passing null as
  /// other or values sends a null pointer across.
  /// </summary>
  internal static HandleRef getCPtr(Proxy_List obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Reached only when Dispose was never called. It frees the native list if this wrapper still
  /// owns it.
  /// </summary>
  ~Proxy_List() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// The lock serializes a finalizer run and an explicit Dispose. Checking the handle first makes
  /// repeated calls do nothing. The handle is cleared even when not owned, so later calls pass a
  /// zero handle.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          ZenvoLinPINVOKE.delete_Proxy_List(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

    /// <summary>
    /// An element that is not a Proxy fails the foreach cast with InvalidCastException. A null
    /// element passes the cast and reaches Add as a zero handle.
    /// </summary>
    public Proxy_List(System.Collections.IEnumerable c) : this() {
      if (c == null)
        throw new System.ArgumentNullException("c");
      foreach (Proxy element in c) {
        this.Add(element);
      }
    }

    /// <summary>
    /// Appends the elements in sequence order, one native Add per element.
    /// </summary>
    public Proxy_List(System.Collections.Generic.IEnumerable<Proxy> c) : this() {
      if (c == null)
        throw new System.ArgumentNullException("c");
      foreach (Proxy element in c) {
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
    /// Reads go through getitem and writes through setitem. An index the native side rejects comes
    /// back as the pending exception thrown after the call.
    /// </summary>
    public Proxy this[int index]  {
      get {
        return getitem(index);
      }
      set {
        setitem(index, value);
      }
    }

    /// <summary>
    /// The setter rejects any value below the current Count. The int/uint comparison is done in
    /// long, so negatives always throw. For example, with Count 5, setting 3 or -1 throws and
    /// setting 10 calls reserve(10).
    /// </summary>
    public int Capacity {
      get {
        return (int)capacity();
      }
      set {
        if (value < size())
          throw new System.ArgumentOutOfRangeException("Capacity");
        reserve((uint)value);
      }
    }

    /// <summary>
    /// Narrows the native unsigned size to int.
    /// </summary>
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
    /// Copies the whole list, from element 0, to the start of array.
    /// </summary>
    public void CopyTo(Proxy[] array)
    {
      CopyTo(0, array, 0, this.Count);
    }

    public void CopyTo(Proxy[] array, int arrayIndex)
    {
      CopyTo(0, array, arrayIndex, this.Count);
    }

    /// <summary>
    /// All arguments are checked before anything is written, so a failed call leaves array
    /// untouched. Example: with Count 4, index 2 and count 3 gives 5 &gt; 4 and throws. Each slot
    /// is filled by its own getitemcopy call.
    /// </summary>
    public void CopyTo(int index, Proxy[] array, int arrayIndex, int count)
    {
      if (array == null)
        throw new System.ArgumentNullException("array");
      if (index < 0)
        throw new System.ArgumentOutOfRangeException("index", "Value is less than zero");
      if (arrayIndex < 0)
        throw new System.ArgumentOutOfRangeException("arrayIndex", "Value is less than zero");
      if (count < 0)
        throw new System.ArgumentOutOfRangeException("count", "Value is less than zero");
      if (array.Rank > 1)
        throw new System.ArgumentException("Multi dimensional array.", "array");
      if (index+count > this.Count || arrayIndex+count > array.Length)
        throw new System.ArgumentException("Number of elements to copy is too large.");
      for (int i=0; i<count; i++)
        array.SetValue(getitemcopy(index+i), arrayIndex+i);
    }

    /// <summary>
    /// An empty list yields a zero-length array.
    /// </summary>
    public Proxy[] ToArray() { 
      Proxy[] array = new Proxy[this.Count];
      this.CopyTo(array);
      return array; 
    } 
 
    /// <summary>
    /// All three GetEnumerator versions build a fresh enumerator over this list. The public typed
    /// one lets foreach bind to Proxy_ListEnumerator directly.
    /// </summary>
    System.Collections.Generic.IEnumerator<Proxy> System.Collections.Generic.IEnumerable<Proxy>.GetEnumerator() {
      return new Proxy_ListEnumerator(this);
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
      return new Proxy_ListEnumerator(this);
    }
  
    public Proxy_ListEnumerator GetEnumerator() {
      return new Proxy_ListEnumerator(this);
    }
  
    // Type-safe enumerator
    /// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
    /// whenever the collection is modified. This has been done for changes in the size of the
    /// collection but not when one of the elements of the collection is modified as it is a bit
    /// tricky to detect unmanaged code that modifies the collection under our feet.
    public sealed class Proxy_ListEnumerator : System.Collections.Generic.IEnumerator<Proxy>, System.Collections.IEnumerator {
      
      // A reference back to the collection object that we are enumerating.
      private Proxy_List collectionRef;
      // The current index into the array.
      private int currentIndex;
      /// <summary>
      /// Element fetched by the last successful MoveNext. Null means there is no current element:
      /// before the start, or after a refused move.
      /// </summary>
      private object currentObject;
      /// <summary>
      /// Count captured when the enumerator was built. MoveNext compares against it to detect a
      /// change in size.
      /// </summary>
      private int currentSize;

      // This method initializes the internal fields that store the enumerator state.
      public Proxy_ListEnumerator(Proxy_List collection) {
        collectionRef = collection;
        currentIndex = -1;
        currentObject = null;
        currentSize = collectionRef.Count;
      }

      // Returns the element at the current index. If the index points past the last element, 
      // then an InvalidOperationException exception is thrown.
      public Proxy Current {
        get {
          if (currentIndex == -1)
            throw new System.InvalidOperationException("Enumeration not started.");
          if (currentIndex > currentSize - 1)
            throw new System.InvalidOperationException("Enumeration finished.");
          if (currentObject == null)
            throw new System.InvalidOperationException("Collection modified.");
          return (Proxy)currentObject;
        }
      }

      // Returns the element at the current index. If the index points past the last element, 
      // then an InvalidOperationException exception is thrown.
      object System.Collections.IEnumerator.Current {
        get {
          return Current;
        }
      }

      // Returns true when there are still more elements beyond the current position, and false
      // when all elements have been enumerated.
      public bool MoveNext() {
        // Advances only if a next index exists and Count still equals currentSize. With 3
        // elements, calls 1 to 3 land on indices 0, 1 and 2, and call 4 fails because 3 < 3 is
        // false. If the size changed, it returns false instead of throwing.
        int size = collectionRef.Count;
        bool moveOkay = (currentIndex+1 < size) && (size == currentSize);
        if (moveOkay) {
          currentIndex++;
          // Fetches through the indexer, so each step costs one native getitem call.
          currentObject = collectionRef[currentIndex];
        } else {
          currentObject = null;
        }
        return moveOkay;
      }

      // Reset the enumerator. Throws an InvalidOperationException if the size of the collection has changed.
      public void Reset() {
        // Position and cache are cleared before the size check, so even when Reset throws, the
        // enumerator is back before the first element.
        currentIndex = -1;
        currentObject = null;
        if (collectionRef.Count != currentSize) {
          throw new System.InvalidOperationException("Collection modified.");
        }
      }

      /// <summary>
      /// Clears only the enumerator's own state. The list it walks is not disposed.
      /// </summary>
      public void Dispose() {
        currentIndex = -1;
        currentObject = null;
      }
    }

  /// <summary>
  /// Unlike most members, no pending-exception check follows this call.
  /// </summary>
  public void Clear() {
    ZenvoLinPINVOKE.Proxy_List_Clear(swigCPtr);
  }

  public void Add(Proxy x) {
    ZenvoLinPINVOKE.Proxy_List_Add(swigCPtr, Proxy.getCPtr(x));
    // Any error the native side recorded during the call is raised here, after it returns.
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Count and Capacity both read through this and the capacity method below, narrowing uint to
  /// int.
  /// </summary>
  private uint size() {
    uint ret = ZenvoLinPINVOKE.Proxy_List_size(swigCPtr);
    return ret;
  }

  private uint capacity() {
    uint ret = ZenvoLinPINVOKE.Proxy_List_capacity(swigCPtr);
    return ret;
  }

  private void reserve(uint n) {
    ZenvoLinPINVOKE.Proxy_List_reserve(swigCPtr, n);
  }

  /// <summary>
  /// Creates an empty native list that this wrapper owns. The sequence constructors chain through
  /// here before adding elements.
  /// </summary>
  public Proxy_List() : this(ZenvoLinPINVOKE.new_Proxy_List__SWIG_0(), true) {
  }

  /// <summary>
  /// Builds an owned native copy of other.
  /// </summary>
  public Proxy_List(Proxy_List other) : this(ZenvoLinPINVOKE.new_Proxy_List__SWIG_1(Proxy_List.getCPtr(other)), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The capacity is passed to the native side unchecked. A rejected value surfaces as the pending
  /// exception.
  /// </summary>
  public Proxy_List(int capacity) : this(ZenvoLinPINVOKE.new_Proxy_List__SWIG_2(capacity), true) {
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Used by CopyTo. A zero pointer becomes null, and any other pointer is wrapped as an owned
  /// Proxy.
  /// </summary>
  private Proxy getitemcopy(int index) {
    IntPtr cPtr = ZenvoLinPINVOKE.Proxy_List_getitemcopy(swigCPtr, index);
    Proxy ret = (cPtr == IntPtr.Zero) ? null : new Proxy(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Used by the indexer getter and therefore by the enumerator. A zero pointer becomes null.
  /// </summary>
  private Proxy getitem(int index) {
    IntPtr cPtr = ZenvoLinPINVOKE.Proxy_List_getitem(swigCPtr, index);
    Proxy ret = (cPtr == IntPtr.Zero) ? null : new Proxy(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  private void setitem(int index, Proxy val) {
    ZenvoLinPINVOKE.Proxy_List_setitem(swigCPtr, index, Proxy.getCPtr(val));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Appends all of values in a single native call.
  /// </summary>
  public void AddRange(Proxy_List values) {
    ZenvoLinPINVOKE.Proxy_List_AddRange(swigCPtr, Proxy_List.getCPtr(values));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns a new list that owns its native storage, or null if the native call yields a zero
  /// pointer.
  /// </summary>
  public Proxy_List GetRange(int index, int count) {
    IntPtr cPtr = ZenvoLinPINVOKE.Proxy_List_GetRange(swigCPtr, index, count);
    Proxy_List ret = (cPtr == IntPtr.Zero) ? null : new Proxy_List(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Insert(int index, Proxy x) {
    ZenvoLinPINVOKE.Proxy_List_Insert(swigCPtr, index, Proxy.getCPtr(x));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public void InsertRange(int index, Proxy_List values) {
    ZenvoLinPINVOKE.Proxy_List_InsertRange(swigCPtr, index, Proxy_List.getCPtr(values));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public void RemoveAt(int index) {
    ZenvoLinPINVOKE.Proxy_List_RemoveAt(swigCPtr, index);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  public void RemoveRange(int index, int count) {
    ZenvoLinPINVOKE.Proxy_List_RemoveRange(swigCPtr, index, count);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Builds a new owned list holding value count times, in one native call.
  /// </summary>
  public static Proxy_List Repeat(Proxy value, int count) {
    IntPtr cPtr = ZenvoLinPINVOKE.Proxy_List_Repeat(Proxy.getCPtr(value), count);
    Proxy_List ret = (cPtr == IntPtr.Zero) ? null : new Proxy_List(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Reverses the whole list. No pending-exception check follows, unlike the ranged overload.
  /// </summary>
  public void Reverse() {
    ZenvoLinPINVOKE.Proxy_List_Reverse__SWIG_0(swigCPtr);
  }

  public void Reverse(int index, int count) {
    ZenvoLinPINVOKE.Proxy_List_Reverse__SWIG_1(swigCPtr, index, count);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Overwrites elements starting at index with the contents of values, in one native call.
  /// </summary>
  public void SetRange(int index, Proxy_List values) {
    ZenvoLinPINVOKE.Proxy_List_SetRange(swigCPtr, index, Proxy_List.getCPtr(values));
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
