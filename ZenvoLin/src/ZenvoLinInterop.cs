/*
 * Wraps native list, challenge and notification objects behind managed classes whose methods
 * forward each call through ZenvoLinPINVOKE, passing along the HandleRef held in swigCPtr. Each
 * wrapper records whether it owns its native object, and its Dispose path deletes that object at
 * most once before zeroing the pointer. Derived wrappers pass a converted pointer to their base
 * class, keep their own pointer for their own calls, and chain Dispose down to the base. Most
 * calls that can fail natively are followed by a check of ZenvoLinPINVOKE.SWIGPendingException,
 * which rethrows the native error as a managed exception. IItemQuerySortEntry_List adds list-style
 * members and an enumerator on top of the native size, item and range calls.
 */
namespace ZenvoLin {
  using System.Collections;
  /// <summary>
  /// A managed list over a native sequence of IItemQuerySort.SortEntry, where every read, write and
  /// size query goes through ZenvoLinPINVOKE instead of a managed backing array.
  /// </summary>
  public class IItemQuerySortEntry_List : global::System.IDisposable, System.Collections.Generic.IEnumerable<IItemQuerySort.SortEntry> {
    /// <summary>
    /// Wraps the native pointer together with this object, so the wrapper cannot be collected while
    /// a native call that received the handle is still running.
    /// </summary>
    private global::System.Runtime.InteropServices.HandleRef swigCPtr;
    /// <summary>
    /// True when this wrapper must delete the native list on Dispose; false for wrappers that only
    /// borrow a pointer.
    /// </summary>
    protected bool swigCMemOwn;

    /// <summary>
    /// Takes an existing native pointer; cMemoryOwn decides whether Dispose later deletes it.
    /// </summary>
    internal IItemQuerySortEntry_List(global::System.IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
    }

    /// <summary>
    /// Turns a null wrapper into a zero handle, so null arguments reach native calls as a null
    /// pointer instead of throwing here.
    /// </summary>
    internal static global::System.Runtime.InteropServices.HandleRef getCPtr(IItemQuerySortEntry_List obj) {
      return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
    }

    /// <summary>
    /// The finalizer runs only if Dispose was never called, and it still frees an owned native
    /// list.
    /// </summary>
    ~IItemQuerySortEntry_List() {
      Dispose(false);
    }

    /// <summary>
    /// SuppressFinalize after the explicit cleanup stops the finalizer from running the same
    /// cleanup a second time.
    /// </summary>
    public void Dispose() {
      Dispose(true);
      global::System.GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The lock serialises explicit Dispose calls, so two threads cannot both pass the nonzero
    /// check and delete twice.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      lock(this) {
        if(swigCPtr.Handle != global::System.IntPtr.Zero) {
          if (swigCMemOwn) {
            // Clearing the flag before the delete means any later Dispose skips the delete even if
            // the pointer were somehow still set.
            swigCMemOwn = false;
            ZenvoLinPINVOKE.delete_IItemQuerySortEntry_List(swigCPtr);
          }
          // The pointer is zeroed whether or not it was owned, so a borrowed pointer is dropped
          // without being deleted.
          swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
        }
      }
    }

    /// <summary>
    /// Starts from an empty native list and then appends one element at a time; foreach casts each
    /// item, so a non-SortEntry element throws InvalidCastException partway through.
    /// </summary>
    public IItemQuerySortEntry_List(System.Collections.IEnumerable c) : this() {
      if (c == null)
        throw new System.ArgumentNullException("c");
      foreach (IItemQuerySort.SortEntry element in c) {
        this.Add(element);
      }
    }

    /// <summary>
    /// Same as the non-generic overload, but the element type is already checked when the code
    /// compiles.
    /// </summary>
    public IItemQuerySortEntry_List(System.Collections.Generic.IEnumerable<IItemQuerySort.SortEntry> c) : this() {
      if (c == null)
        throw new System.ArgumentNullException("c");
      foreach (IItemQuerySort.SortEntry element in c) {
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
    /// Reads return a non-owning wrapper over the native element, while writes hand the value's
    /// pointer to the native setter; any index check happens natively and comes back through the
    /// pending-exception check.
    /// </summary>
    public IItemQuerySort.SortEntry this[int index]  {
      get {
        return getitem(index);
      }
      set {
        setitem(index, value);
      }
    }

    /// <summary>
    /// Reports and reserves native storage, not the element count.
    /// </summary>
    public int Capacity {
      get {
        return (int)capacity();
      }
      set {
        // The int and uint operands are both widened to long, so any negative value also throws.
        // With 4 elements, setting 3 throws and setting 10 reserves room for 10.
        if (value < size())
          throw new System.ArgumentOutOfRangeException("Capacity");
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

    public void CopyTo(IItemQuerySort.SortEntry[] array)
    {
      CopyTo(0, array, 0, this.Count);
    }

    public void CopyTo(IItemQuerySort.SortEntry[] array, int arrayIndex)
    {
      CopyTo(0, array, arrayIndex, this.Count);
    }

    /// <summary>
    /// Copies count elements starting at index into array starting at arrayIndex, taking owned
    /// copies that stay valid after the list changes or is disposed.
    /// </summary>
    public void CopyTo(int index, IItemQuerySort.SortEntry[] array, int arrayIndex, int count)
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
      // With Count 5 and index 2, a count of 3 copies elements 2 to 4, while a count of 4 gives 6
      // > 5 and throws.
      if (index+count > this.Count || arrayIndex+count > array.Length)
        throw new System.ArgumentException("Number of elements to copy is too large.");
      // SetValue is used instead of indexing, so the copy goes through the general Array API after
      // the rank check above.
      for (int i=0; i<count; i++)
        array.SetValue(getitemcopy(index+i), arrayIndex+i);
    }

    /// <summary>
    /// Each array slot receives an owned copy made by getitemcopy through CopyTo.
    /// </summary>
    public IItemQuerySort.SortEntry[] ToArray() {
      IItemQuerySort.SortEntry[] array = new IItemQuerySort.SortEntry[this.Count];
      this.CopyTo(array);
      return array;
    }

    System.Collections.Generic.IEnumerator<IItemQuerySort.SortEntry> System.Collections.Generic.IEnumerable<IItemQuerySort.SortEntry>.GetEnumerator() {
      return new IItemQuerySortEntry_ListEnumerator(this);
    }

    IEnumerator IEnumerable.GetEnumerator() {
      return new IItemQuerySortEntry_ListEnumerator(this);
    }

    /// <summary>
    /// foreach over the concrete list binds to this public overload, so it gets the sealed
    /// enumerator type directly instead of the interface.
    /// </summary>
    public IItemQuerySortEntry_ListEnumerator GetEnumerator() {
      return new IItemQuerySortEntry_ListEnumerator(this);
    }

    // Type-safe enumerator
    /// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
    /// whenever the collection is modified. This has been done for changes in the size of the
    /// collection but not when one of the elements of the collection is modified as it is a bit
    /// tricky to detect unmanaged code that modifies the collection under our feet.
    public sealed class IItemQuerySortEntry_ListEnumerator : System.Collections.Generic.IEnumerator<IItemQuerySort.SortEntry> {

      /// <summary>
      /// Sets the index back to -1, so Current then throws "Enumeration not started.".
      /// </summary>
      public void Dispose() {
        currentIndex = -1;
        currentObject = null;
      }

      /// <summary>
      /// Moves forward only while the live Count still equals the count captured when the
      /// enumerator was created.
      /// </summary>
      public bool MoveNext() {
        int thisSize = collectionRef.Count;
        // With 3 elements, three calls visit indices 0, 1 and 2, and the fourth fails because 3 <
        // 3 is false. An Add made during the loop changes Count to 4, which no longer matches the
        // captured 3, so the next call fails at once.
        bool moveOkay = (currentIndex+1 < thisSize) && (thisSize == currentSize);
        if (moveOkay) {
          currentIndex++;
          currentObject = collectionRef[currentIndex];
        } else {
          // Clearing the cached element makes Current throw after any failed move, including the
          // normal end of the sequence.
          currentObject = null;
        }
        return moveOkay;
      }

      /// <summary>
      /// The position is cleared before the size check, so the enumerator is already rewound when
      /// the exception is thrown.
      /// </summary>
      public void Reset() {
        currentIndex = -1;
        currentObject = null;
        if (collectionRef.Count != currentSize) {
          System.String message = "Collection modified.";
          throw new System.InvalidOperationException(message);
        }
      }

      /// <summary>
      /// The checks run in order: not started, past the captured size, then no cached element.
      /// </summary>
      public IItemQuerySort.SortEntry Current {
        get {
          if (currentIndex == -1)
            throw new System.InvalidOperationException("Enumeration not started.");
          if (currentIndex > currentSize - 1)
            throw new System.InvalidOperationException("Enumeration finished.");
          // Only reached when currentObject was nulled by a failed MoveNext.
          if (currentObject == null)
            throw new System.InvalidOperationException("Collection modified.");
          return (IItemQuerySort.SortEntry)currentObject;
        }
      }

      object System.Collections.IEnumerator.Current {
        get {
          return Current;
        }
      }

      private IItemQuerySortEntry_List collectionRef;
      private int currentIndex;
      private object currentObject;
      /// <summary>
      /// Element count captured at construction and compared on every MoveNext and Reset.
      /// </summary>
      private int currentSize;

      /// <summary>
      /// Reads the collection's Count once here, which is a native size call.
      /// </summary>
      public IItemQuerySortEntry_ListEnumerator(IItemQuerySortEntry_List collection) {
         collectionRef = collection;
         currentIndex = -1;
         currentObject = null;
         currentSize = collectionRef.Count;
      }
    }

    public void Clear() {
      ZenvoLinPINVOKE.IItemQuerySortEntry_List_Clear(swigCPtr);
    }

    /// <summary>
    /// The element's native pointer is passed to the native append, and any native error is
    /// rethrown before returning.
    /// </summary>
    public void Add(IItemQuerySort.SortEntry x) {
      ZenvoLinPINVOKE.IItemQuerySortEntry_List_Add(swigCPtr, IItemQuerySort.SortEntry.getCPtr(x));
      // Retrieve hands back the exception that the native side recorded during the call above, so
      // it surfaces here as a managed throw.
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// Native element count as unsigned; Count and Capacity cast it to int.
    /// </summary>
    private uint size() {
      uint ret = ZenvoLinPINVOKE.IItemQuerySortEntry_List_size(swigCPtr);
      return ret;
    }

    private uint capacity() {
      uint ret = ZenvoLinPINVOKE.IItemQuerySortEntry_List_capacity(swigCPtr);
      return ret;
    }

    private void reserve(uint n) {
      ZenvoLinPINVOKE.IItemQuerySortEntry_List_reserve(swigCPtr, n);
    }

    /// <summary>
    /// Creates an empty native list that this wrapper owns.
    /// </summary>
    public IItemQuerySortEntry_List() : this(ZenvoLinPINVOKE.new_IItemQuerySortEntry_List__SWIG_0(), true) {
    }

    /// <summary>
    /// Builds a new owned native list from other's pointer; a null other reaches the native side as
    /// a zero handle.
    /// </summary>
    public IItemQuerySortEntry_List(IItemQuerySortEntry_List other) : this(ZenvoLinPINVOKE.new_IItemQuerySortEntry_List__SWIG_1(IItemQuerySortEntry_List.getCPtr(other)), true) {
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// Owned native list created with the given capacity argument; a native rejection is rethrown
    /// here.
    /// </summary>
    public IItemQuerySortEntry_List(int capacity) : this(ZenvoLinPINVOKE.new_IItemQuerySortEntry_List__SWIG_2(capacity), true) {
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// Wraps the native copy with ownership true, so disposing the result frees only the copy.
    /// </summary>
    private IItemQuerySort.SortEntry getitemcopy(int index) {
      IItemQuerySort.SortEntry ret = new IItemQuerySort.SortEntry(ZenvoLinPINVOKE.IItemQuerySortEntry_List_getitemcopy(swigCPtr, index), true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Ownership false: the wrapper points into the list's own storage and never deletes it, so it
    /// depends on the list and that slot staying alive.
    /// </summary>
    private IItemQuerySort.SortEntry getitem(int index) {
      IItemQuerySort.SortEntry ret = new IItemQuerySort.SortEntry(ZenvoLinPINVOKE.IItemQuerySortEntry_List_getitem(swigCPtr, index), false);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Native pointer of val, or a zero handle when val is null, is handed to the native setter.
    /// </summary>
    private void setitem(int index, IItemQuerySort.SortEntry val) {
      ZenvoLinPINVOKE.IItemQuerySortEntry_List_setitem(swigCPtr, index, IItemQuerySort.SortEntry.getCPtr(val));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// Appends every element of values natively in a single call instead of looping here.
    /// </summary>
    public void AddRange(IItemQuerySortEntry_List values) {
      ZenvoLinPINVOKE.IItemQuerySortEntry_List_AddRange(swigCPtr, IItemQuerySortEntry_List.getCPtr(values));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// Returns a new owned list, or null when the native call returns a zero pointer.
    /// </summary>
    public IItemQuerySortEntry_List GetRange(int index, int count) {
      global::System.IntPtr cPtr = ZenvoLinPINVOKE.IItemQuerySortEntry_List_GetRange(swigCPtr, index, count);
      IItemQuerySortEntry_List ret = (cPtr == global::System.IntPtr.Zero) ? null : new IItemQuerySortEntry_List(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    public void Insert(int index, IItemQuerySort.SortEntry x) {
      ZenvoLinPINVOKE.IItemQuerySortEntry_List_Insert(swigCPtr, index, IItemQuerySort.SortEntry.getCPtr(x));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    }

    public void InsertRange(int index, IItemQuerySortEntry_List values) {
      ZenvoLinPINVOKE.IItemQuerySortEntry_List_InsertRange(swigCPtr, index, IItemQuerySortEntry_List.getCPtr(values));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    }

    public void RemoveAt(int index) {
      ZenvoLinPINVOKE.IItemQuerySortEntry_List_RemoveAt(swigCPtr, index);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    }

    public void RemoveRange(int index, int count) {
      ZenvoLinPINVOKE.IItemQuerySortEntry_List_RemoveRange(swigCPtr, index, count);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// Static factory: builds a new owned list holding count entries of value natively, or null on
    /// a zero pointer.
    /// </summary>
    public static IItemQuerySortEntry_List Repeat(IItemQuerySort.SortEntry value, int count) {
      global::System.IntPtr cPtr = ZenvoLinPINVOKE.IItemQuerySortEntry_List_Repeat(IItemQuerySort.SortEntry.getCPtr(value), count);
      IItemQuerySortEntry_List ret = (cPtr == global::System.IntPtr.Zero) ? null : new IItemQuerySortEntry_List(cPtr, true);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    public void Reverse() {
      ZenvoLinPINVOKE.IItemQuerySortEntry_List_Reverse__SWIG_0(swigCPtr);
    }

    /// <summary>
    /// Reverses only the count elements starting at index; range errors come back as a pending
    /// exception.
    /// </summary>
    public void Reverse(int index, int count) {
      ZenvoLinPINVOKE.IItemQuerySortEntry_List_Reverse__SWIG_1(swigCPtr, index, count);
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// Overwrites elements starting at index with the contents of values.
    /// </summary>
    public void SetRange(int index, IItemQuerySortEntry_List values) {
      ZenvoLinPINVOKE.IItemQuerySortEntry_List_SetRange(swigCPtr, index, IItemQuerySortEntry_List.getCPtr(values));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    }
  }
}
namespace ZenvoLin {
  using System.Collections;
  using System.Runtime.InteropServices;
  /// <summary>
  /// Managed view of a native rename challenge, exposing the item, its current name and a settable
  /// new name.
  /// </summary>
  public class IItemRenameChallenge : IChallenge {
    private HandleRef swigCPtr;

    /// <summary>
    /// The base class receives the pointer returned by IItemRenameChallenge_SWIGUpcast, while this
    /// class keeps the original cPtr for its own calls, and both share the same ownership flag.
    /// </summary>
    internal IItemRenameChallenge(global::System.IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemRenameChallenge_SWIGUpcast(cPtr), cMemoryOwn) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef getCPtr(IItemRenameChallenge obj) {
      return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
    }

    /// <summary>
    /// The ownership flag is cleared here before base.Dispose runs, so only this class's delete
    /// call is made for an owned object.
    /// </summary>
    protected override void Dispose(bool disposing) {
      lock(this) {
        if(swigCPtr.Handle != global::System.IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            ZenvoLinPINVOKE.delete_IItemRenameChallenge(swigCPtr);
          }
          swigCPtr = new HandleRef(null, global::System.IntPtr.Zero);
        }
        // Runs inside the same lock; Monitor locks are re-entrant, so the base class can lock this
        // again without blocking.
        base.Dispose(disposing);
      }
    }

    /// <summary>
    /// Returns an owned IItem wrapper, or null when the native side has no item.
    /// </summary>
    public virtual IItem getItemToRename() {
      global::System.IntPtr cPtr = ZenvoLinPINVOKE.IItemRenameChallenge_getItemToRename(swigCPtr);
      IItem ret = (cPtr == global::System.IntPtr.Zero) ? null : new IItem(cPtr, true);
      return ret;
    }

    /// <summary>
    /// The returned pointer is always wrapped as an owned SyncString without a null check.
    /// </summary>
    public virtual SyncString getCurrentName() {
      SyncString ret = new SyncString(ZenvoLinPINVOKE.IItemRenameChallenge_getCurrentName(swigCPtr), true);
      return ret;
    }

    public virtual SyncString getNewName() {
      SyncString ret = new SyncString(ZenvoLinPINVOKE.IItemRenameChallenge_getNewName(swigCPtr), true);
      return ret;
    }

    /// <summary>
    /// Passes the native pointer of newName; a native error is rethrown after the call.
    /// </summary>
    public virtual void setNewName(SyncString newName) {
      ZenvoLinPINVOKE.IItemRenameChallenge_setNewName(swigCPtr, SyncString.getCPtr(newName));
      if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    }
  }
}
namespace ZenvoLin {
  using System.Collections;
  using System.Runtime.InteropServices;
  /// <summary>
  /// Message wrapper that gives access to an IItemRenameChallenge.
  /// </summary>
  public class IItemRenameChallengeMessage : IChallengeMessage {
    private HandleRef swigCPtr;

    internal IItemRenameChallengeMessage(global::System.IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemRenameChallengeMessage_SWIGUpcast(cPtr), cMemoryOwn) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef getCPtr(IItemRenameChallengeMessage obj) {
      return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
    }

    protected override void Dispose(bool disposing) {
      lock(this) {
        if(swigCPtr.Handle != global::System.IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            ZenvoLinPINVOKE.delete_IItemRenameChallengeMessage(swigCPtr);
          }
          swigCPtr = new HandleRef(null, global::System.IntPtr.Zero);
        }
        base.Dispose(disposing);
      }
    }

    /// <summary>
    /// The challenge wrapper is created with ownership false, so disposing it never deletes the
    /// native challenge.
    /// </summary>
    public virtual IItemRenameChallenge getChallenge() {
      global::System.IntPtr cPtr = ZenvoLinPINVOKE.IItemRenameChallengeMessage_getChallenge(swigCPtr);
      IItemRenameChallenge ret = (cPtr == global::System.IntPtr.Zero) ? null : new IItemRenameChallenge(cPtr, false);
      return ret;
    }
  }
}
namespace ZenvoLin {
  using System.Collections;
  using System.Runtime.InteropServices;
  /// <summary>
  /// Base wrapper for item notifications; it gives the stream and item each subclass shares and
  /// owns the delete logic they chain into.
  /// </summary>
  public class IItemsNotification : global::System.IDisposable {
    private HandleRef swigCPtr;
    protected bool swigCMemOwn;

    internal IItemsNotification(global::System.IntPtr cPtr, bool cMemoryOwn) {
      swigCMemOwn = cMemoryOwn;
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef getCPtr(IItemsNotification obj) {
      return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
    }

    ~IItemsNotification() {
      Dispose(false);
    }

    public void Dispose() {
      Dispose(true);
      global::System.GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Subclasses clear swigCMemOwn before calling this method, so for them it only zeroes the base
    /// pointer.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      lock(this) {
        if(swigCPtr.Handle != global::System.IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            ZenvoLinPINVOKE.delete_IItemsNotification(swigCPtr);
          }
          swigCPtr = new HandleRef(null, global::System.IntPtr.Zero);
        }
      }
    }

    /// <summary>
    /// Each call creates a new owned wrapper, or returns null on a zero pointer.
    /// </summary>
    public virtual IItemStream getStream() {
      global::System.IntPtr cPtr = ZenvoLinPINVOKE.IItemsNotification_getStream(swigCPtr);
      IItemStream ret = (cPtr == global::System.IntPtr.Zero) ? null : new IItemStream(cPtr, true);
      return ret;
    }

    public virtual IItem getItem() {
      global::System.IntPtr cPtr = ZenvoLinPINVOKE.IItemsNotification_getItem(swigCPtr);
      IItem ret = (cPtr == global::System.IntPtr.Zero) ? null : new IItem(cPtr, true);
      return ret;
    }
  }
}
namespace ZenvoLin {
  using System.Collections;
  using System.Runtime.InteropServices;
  /// <summary>
  /// Rename-failure notification carrying an error message and the name that could not be applied.
  /// </summary>
  public class IItemRenameErrorNotification : IItemsNotification {
    private HandleRef swigCPtr;

    internal IItemRenameErrorNotification(global::System.IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemRenameErrorNotification_SWIGUpcast(cPtr), cMemoryOwn) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef getCPtr(IItemRenameErrorNotification obj) {
      return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
    }

    protected override void Dispose(bool disposing) {
      lock(this) {
        if(swigCPtr.Handle != global::System.IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            ZenvoLinPINVOKE.delete_IItemRenameErrorNotification(swigCPtr);
          }
          swigCPtr = new HandleRef(null, global::System.IntPtr.Zero);
        }
        // By this point swigCMemOwn is false, so IItemsNotification.Dispose skips its own delete
        // and only resets its pointer.
        base.Dispose(disposing);
      }
    }

    /// <summary>
    /// Both getters always return an owned SyncString wrapper with no null check.
    /// </summary>
    public virtual SyncString getErrorMessage() {
      SyncString ret = new SyncString(ZenvoLinPINVOKE.IItemRenameErrorNotification_getErrorMessage(swigCPtr), true);
      return ret;
    }

    public virtual SyncString getFailedName() {
      SyncString ret = new SyncString(ZenvoLinPINVOKE.IItemRenameErrorNotification_getFailedName(swigCPtr), true);
      return ret;
    }
  }
}
namespace ZenvoLin {
  using System.Collections;
  using System.Runtime.InteropServices;
  /// <summary>
  /// Notification for added items, exposing the added child items and a separate list of ints from
  /// getTempIds.
  /// </summary>
  public class IItemsAddedNotification : IItemsNotification {
    private HandleRef swigCPtr;

    internal IItemsAddedNotification(global::System.IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemsAddedNotification_SWIGUpcast(cPtr), cMemoryOwn) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef getCPtr(IItemsAddedNotification obj) {
      return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
    }

    protected override void Dispose(bool disposing) {
      lock(this) {
        if(swigCPtr.Handle != global::System.IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            ZenvoLinPINVOKE.delete_IItemsAddedNotification(swigCPtr);
          }
          swigCPtr = new HandleRef(null, global::System.IntPtr.Zero);
        }
        base.Dispose(disposing);
      }
    }

    /// <summary>
    /// Each call returns a new owned list wrapper that the caller should dispose.
    /// </summary>
    public virtual IItem_List getAddedChildItems() {
      IItem_List ret = new IItem_List(ZenvoLinPINVOKE.IItemsAddedNotification_getAddedChildItems(swigCPtr), true);
      return ret;
    }

    public virtual Int_List getTempIds() {
      Int_List ret = new Int_List(ZenvoLinPINVOKE.IItemsAddedNotification_getTempIds(swigCPtr), true);
      return ret;
    }
  }
}
namespace ZenvoLin {
  using System.Collections;
  using System.Runtime.InteropServices;
  /// <summary>
  /// Add-failure notification with the failed items and an error message.
  /// </summary>
  public class IItemsAddErrorNotification : IItemsNotification {
    private HandleRef swigCPtr;

    internal IItemsAddErrorNotification(global::System.IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemsAddErrorNotification_SWIGUpcast(cPtr), cMemoryOwn) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef getCPtr(IItemsAddErrorNotification obj) {
      return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
    }

    protected override void Dispose(bool disposing) {
      lock(this) {
        if(swigCPtr.Handle != global::System.IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            ZenvoLinPINVOKE.delete_IItemsAddErrorNotification(swigCPtr);
          }
          swigCPtr = new HandleRef(null, global::System.IntPtr.Zero);
        }
        base.Dispose(disposing);
      }
    }

    /// <summary>
    /// An owned list is returned on every call, and each call builds a new wrapper.
    /// </summary>
    public virtual IItem_List getFailedItems() {
      IItem_List ret = new IItem_List(ZenvoLinPINVOKE.IItemsAddErrorNotification_getFailedItems(swigCPtr), true);
      return ret;
    }

    public virtual SyncString getErrorMessage() {
      SyncString ret = new SyncString(ZenvoLinPINVOKE.IItemsAddErrorNotification_getErrorMessage(swigCPtr), true);
      return ret;
    }
  }
}
namespace ZenvoLin {
  using System.Collections;
  using System.Runtime.InteropServices;
  /// <summary>
  /// Page result carrying child items, an operation and a cursor for the following page.
  /// </summary>
  public class IItemsGetChildrenByPageNotification : IItemsNotification {
    private HandleRef swigCPtr;

    internal IItemsGetChildrenByPageNotification(global::System.IntPtr cPtr, bool cMemoryOwn) : base(ZenvoLinPINVOKE.IItemsGetChildrenByPageNotification_SWIGUpcast(cPtr), cMemoryOwn) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    internal static HandleRef getCPtr(IItemsGetChildrenByPageNotification obj) {
      return (obj == null) ? new HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
    }

    protected override void Dispose(bool disposing) {
      lock(this) {
        if(swigCPtr.Handle != global::System.IntPtr.Zero) {
          if (swigCMemOwn) {
            swigCMemOwn = false;
            ZenvoLinPINVOKE.delete_IItemsGetChildrenByPageNotification(swigCPtr);
          }
          swigCPtr = new HandleRef(null, global::System.IntPtr.Zero);
        }
        base.Dispose(disposing);
      }
    }

    public virtual IItem_List getChildItems() {
      IItem_List ret = new IItem_List(ZenvoLinPINVOKE.IItemsGetChildrenByPageNotification_getChildItems(swigCPtr), true);
      return ret;
    }

    /// <summary>
    /// Owned IOperation wrapper, or null when the native side returns a zero pointer.
    /// </summary>
    public virtual IOperation getOperation() {
      global::System.IntPtr cPtr = ZenvoLinPINVOKE.IItemsGetChildrenByPageNotification_getOperation(swigCPtr);
      IOperation ret = (cPtr == global::System.IntPtr.Zero) ? null : new IOperation(cPtr, true);
      return ret;
    }

    /// <summary>
    /// Returns null when the native side gives no cursor; otherwise an owned IPageCursor.
    /// </summary>
    public virtual IPageCursor getNextPageCursor() {
      global::System.IntPtr cPtr = ZenvoLinPINVOKE.IItemsGetChildrenByPageNotification_getNextPageCursor(swigCPtr);
      IPageCursor ret = (cPtr == global::System.IntPtr.Zero) ? null : new IPageCursor(cPtr, true);
      return ret;
    }
  }
}
