/*
 * Implements a mutable list of IItemMetaData whose storage lives in native code. Size, indexing,
 * insertion, removal and searching are each a single call into ZenvoLinPINVOKE. Element reads wrap
 * the returned pointer with the ownership flag false. The nested enumerator records the count when
 * it is created and stops once the live count differs. Most operations rethrow a pending native
 * exception afterwards. Add, Clear, Contains, IndexOf, LastIndexOf, Remove, the parameterless
 * Reverse and the size, capacity and reserve helpers return without that check.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace ZenvoLin {
    /// <summary>
    /// List of IItemMetaData kept in native memory, exposed through IList&lt;IItemMetaData&gt;.
    /// Every read and write goes through ZenvoLinPINVOKE, so no element is cached on the .NET side.
    /// </summary>
    public class ItemMetadata_List : IDisposable, System.Collections.Generic.IList<IItemMetaData> {
        /// <summary>
        /// True while this wrapper must delete the native list. It is cleared before the delete, so
        /// a repeated Dispose cannot free the list twice.
        /// </summary>
        protected bool swigCMemOwn;
        private HandleRef swigCPtr;

        internal ItemMetadata_List(global::System.IntPtr cPtr, bool cMemoryOwn) {
            swigCMemOwn = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(ItemMetadata_List obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        /// <summary>
        /// The finalizer passes false, but the disposing flag changes nothing in Dispose(bool):
        /// both paths run the same guarded delete under the lock.
        /// </summary>
        ~ItemMetadata_List() {
            Dispose(false);
        }

        public void Dispose() {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) {
            lock(this) {
                    if(swigCPtr.Handle != IntPtr.Zero) {
                            if(swigCMemOwn) {
                                    swigCMemOwn = false;
                                    ZenvoLinPINVOKE.delete_ItemMetadata_List(swigCPtr);
                                }
                            swigCPtr = new HandleRef(null, IntPtr.Zero);
                        }
                }
        }

        /// <summary>
        /// Chains to the parameterless constructor to get an empty owned native list, then adds
        /// each element in order. If an element is not an IItemMetaData, the foreach cast throws
        /// InvalidCastException, and the elements added before it remain in the list.
        /// </summary>
        public ItemMetadata_List(IEnumerable c) : this() {
                if(c == null)
                    throw new ArgumentNullException("c");
                foreach (IItemMetaData element in c) {
                        this.Add(element);
                    }
        }

        /// <summary>
        /// The typed overload follows the same steps with no cast, and it adds elements one native
        /// call at a time.
        /// </summary>
        public ItemMetadata_List(System.Collections.Generic.IEnumerable<IItemMetaData> c) : this() {
                if(c == null)
                    throw new ArgumentNullException("c");
                foreach (IItemMetaData element in c) {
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

        public IItemMetaData this[int index]  {
                get {
                        return getitem(index);
                    }
                set {
                        setitem(index, value);
                    }
            }

        /// <summary>
        /// Reading converts the native unsigned capacity to int. Setting a value below the current
        /// count throws; otherwise reserve asks native code for room. Example: with 3 items,
        /// Capacity = 2 throws and Capacity = 10 reserves 10.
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

        /// <summary>
        /// Copies the whole list into array starting at position 0. The array must have at least
        /// Count slots.
        /// </summary>
        public void CopyTo(IItemMetaData[] array)
        {
            CopyTo(0, array, 0, this.Count);
        }

        public void CopyTo(IItemMetaData[] array, int arrayIndex)
        {
            CopyTo(0, array, arrayIndex, this.Count);
        }

        /// <summary>
        /// Validates every argument before copying anything, so a failing call leaves array
        /// untouched. Example: with Count 5, index 3 and count 3 give 6, which exceeds 5, so the
        /// call throws ArgumentException.
        /// </summary>
        public void CopyTo(int index, IItemMetaData[] array, int arrayIndex, int count)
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

            for (int i=0; i<count; i++) {
              // Elements are fetched with getitemcopy, one native call per element. SetValue
              // stores each one at the offset position in array.
              array.SetValue(getitemcopy(index+i), arrayIndex+i);
            }
        }

        /// <summary>
        /// Returns a new array of element wrappers. An empty list yields an empty array.
        /// </summary>
        public IItemMetaData[] ToArray() {
                IItemMetaData[] array = new IItemMetaData[Count];
                this.CopyTo(array);
                return array;
            }

        /// <summary>
        /// Walks the list by index and reads each element through the indexer. The count recorded
        /// at creation marks the end. Replacing an element through the indexer keeps the count the
        /// same, so that change is not noticed.
        /// </summary>
        public sealed class ItemMetadata_ListEnumerator : System.Collections.Generic.IEnumerator<IItemMetaData> {
            private int currentIndex;
            private object currentObject;
            private int currentSize;
            private ItemMetadata_List collectionRef;

            public ItemMetadata_ListEnumerator(ItemMetadata_List collection) {
                collectionRef = collection;
                currentIndex = -1;
                currentObject = null;
                currentSize = collectionRef.Count;
            }

            // Type-safe iterator Current
            public IItemMetaData Current {
                get {
                    // The checks run in this order: not started, past the end, then no current
                    // object. A MoveNext that returns false sets currentObject to null, so after
                    // it Current throws with the modification message.
                    if (currentIndex == -1)
                        throw new InvalidOperationException("Enumeration not started.");
                    if (currentIndex > currentSize - 1)
                        throw new InvalidOperationException("Enumeration finished.");
                    if (currentObject == null)
                        throw new InvalidOperationException("Collection modified.");
                    return (IItemMetaData)currentObject;
                }
            }

            // Type-unsafe IEnumerator.Current
            object IEnumerator.Current {
                get {
                    return Current;
                }
            }

            public bool MoveNext() {
                int size = collectionRef.Count;
                // Advances only while the next index is below the live count and that count still
                // equals the recorded one. Example: the recorded count is 3 and an Add makes the
                // live count 4, so the next MoveNext returns false even though items remain.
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
            /// Resets the position before checking the count, so the enumerator is back at its
            /// start even when it then throws because the count changed.
            /// </summary>
            public void Reset() {
                currentIndex = -1;
                currentObject = null;
                if (collectionRef.Count != currentSize) {
                    throw new InvalidOperationException("Collection modified.");
                }
            }

            public void Dispose() {
              currentIndex = -1;
              currentObject = null;
            }
        }

        System.Collections.Generic.IEnumerator<IItemMetaData> System.Collections.Generic.IEnumerable<IItemMetaData>.GetEnumerator() {
                return new ItemMetadata_ListEnumerator(this);
            }

        IEnumerator IEnumerable.GetEnumerator() {
                return new ItemMetadata_ListEnumerator(this);
            }

        /// <summary>
        /// Returning the concrete enumerator type lets foreach on an ItemMetadata_List bind to it
        /// directly instead of going through the interface.
        /// </summary>
        public ItemMetadata_ListEnumerator GetEnumerator() {
                return new ItemMetadata_ListEnumerator(this);
            }

        public void Clear() {
                ZenvoLinPINVOKE.ItemMetadata_List_Clear(swigCPtr);
            }

        /// <summary>
        /// Appends the element's native pointer. Unlike Insert, no pending native exception is
        /// checked after this call.
        /// </summary>
        public void Add(IItemMetaData x) {
                ZenvoLinPINVOKE.ItemMetadata_List_Add(swigCPtr, IItemMetaData.getCPtr(x));
            }

        /// <summary>
        /// The native count is unsigned. Count, the enumerator and the Capacity check all work with
        /// it as an int.
        /// </summary>
        private uint size() {
                uint ret = ZenvoLinPINVOKE.ItemMetadata_List_size(swigCPtr);
                return ret;
            }

        private uint capacity() {
                uint ret = ZenvoLinPINVOKE.ItemMetadata_List_capacity(swigCPtr);
                return ret;
            }

        private void reserve(uint n) {
                ZenvoLinPINVOKE.ItemMetadata_List_reserve(swigCPtr, n);
            }

        /// <summary>
        /// Creates an empty native list owned by this wrapper. Both enumerable constructors start
        /// from this one.
        /// </summary>
        public ItemMetadata_List() : this(ZenvoLinPINVOKE.new_ItemMetadata_List__SWIG_0(), true) {
        }

        /// <summary>
        /// Native code builds a separate list from other's contents, and the new wrapper owns it.
        /// </summary>
        public ItemMetadata_List(ItemMetadata_List other) : this(ZenvoLinPINVOKE.new_ItemMetadata_List__SWIG_1(ItemMetadata_List.getCPtr(other)), true) {
                if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
            }

        /// <summary>
        /// Native code creates the list from capacity. Any native error is rethrown once
        /// construction finishes.
        /// </summary>
        public ItemMetadata_List(int capacity) : this(ZenvoLinPINVOKE.new_ItemMetadata_List__SWIG_2(capacity), true) {
                if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
            }

        /// <summary>
        /// Used by CopyTo. It turns a zero pointer into null and wraps anything else with the
        /// ownership flag false.
        /// </summary>
        private IItemMetaData getitemcopy(int index) {
                IntPtr cPtr = ZenvoLinPINVOKE.ItemMetadata_List_getitemcopy(swigCPtr, index);
                IItemMetaData ret = (cPtr == IntPtr.Zero) ? null : new IItemMetaData(cPtr, false);
                if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
                return ret;
            }

        /// <summary>
        /// Backs the indexer getter and the enumerator, and treats pointers the same way as
        /// getitemcopy.
        /// </summary>
        private IItemMetaData getitem(int index) {
                IntPtr cPtr = ZenvoLinPINVOKE.ItemMetadata_List_getitem(swigCPtr, index);
                IItemMetaData ret = (cPtr == IntPtr.Zero) ? null : new IItemMetaData(cPtr, false);
                if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
                return ret;
            }

        /// <summary>
        /// Backs the indexer setter. An index problem reported by native code is rethrown here.
        /// </summary>
        private void setitem(int index, IItemMetaData val) {
                ZenvoLinPINVOKE.ItemMetadata_List_setitem(swigCPtr, index, IItemMetaData.getCPtr(val));
                if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
            }

        /// <summary>
        /// Appends the contents of values through a single native call using its native pointer.
        /// </summary>
        public void AddRange(ItemMetadata_List values) {
                ZenvoLinPINVOKE.ItemMetadata_List_AddRange(swigCPtr, ItemMetadata_List.getCPtr(values));
                if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
            }

        /// <summary>
        /// The returned list is wrapped with ownership set, or is null when native code returns a
        /// zero pointer.
        /// </summary>
        public ItemMetadata_List GetRange(int index, int count) {
                IntPtr cPtr = ZenvoLinPINVOKE.ItemMetadata_List_GetRange(swigCPtr, index, count);
                ItemMetadata_List ret = (cPtr == IntPtr.Zero) ? null : new ItemMetadata_List(cPtr, true);
                if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
                return ret;
            }

        public void Insert(int index, IItemMetaData x) {
                ZenvoLinPINVOKE.ItemMetadata_List_Insert(swigCPtr, index, IItemMetaData.getCPtr(x));
                if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
            }

        public void InsertRange(int index, ItemMetadata_List values) {
                ZenvoLinPINVOKE.ItemMetadata_List_InsertRange(swigCPtr, index, ItemMetadata_List.getCPtr(values));
                if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
            }

        public void RemoveAt(int index) {
                ZenvoLinPINVOKE.ItemMetadata_List_RemoveAt(swigCPtr, index);
                if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
            }

        public void RemoveRange(int index, int count) {
                ZenvoLinPINVOKE.ItemMetadata_List_RemoveRange(swigCPtr, index, count);
                if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
            }

        /// <summary>
        /// Static: it needs no existing list. The new native list is wrapped with ownership, or
        /// null for a zero pointer.
        /// </summary>
        public static ItemMetadata_List Repeat(IItemMetaData value, int count) {
                IntPtr cPtr = ZenvoLinPINVOKE.ItemMetadata_List_Repeat(IItemMetaData.getCPtr(value), count);
                ItemMetadata_List ret = (cPtr == IntPtr.Zero) ? null : new ItemMetadata_List(cPtr, true);
                if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
                return ret;
            }

        /// <summary>
        /// Reverses through one native call, with no pending-exception check, unlike the ranged
        /// overload below.
        /// </summary>
        public void Reverse() {
                ZenvoLinPINVOKE.ItemMetadata_List_Reverse__SWIG_0(swigCPtr);
            }

        public void Reverse(int index, int count) {
                ZenvoLinPINVOKE.ItemMetadata_List_Reverse__SWIG_1(swigCPtr, index, count);
                if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
            }

        /// <summary>
        /// Passes values by native pointer. Errors for the index or length are rethrown from the
        /// pending native exception.
        /// </summary>
        public void SetRange(int index, ItemMetadata_List values) {
                ZenvoLinPINVOKE.ItemMetadata_List_SetRange(swigCPtr, index, ItemMetadata_List.getCPtr(values));
                if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
            }

        /// <summary>
        /// Matching is decided by native code on the value's native pointer, and these calls check
        /// no pending exception.
        /// </summary>
        public bool Contains(IItemMetaData value) {
                bool ret = ZenvoLinPINVOKE.ItemMetadata_List_Contains(swigCPtr, IItemMetaData.getCPtr(value));
                return ret;
            }

        public int IndexOf(IItemMetaData value) {
                int ret = ZenvoLinPINVOKE.ItemMetadata_List_IndexOf(swigCPtr, IItemMetaData.getCPtr(value));
                return ret;
            }

        public int LastIndexOf(IItemMetaData value) {
                int ret = ZenvoLinPINVOKE.ItemMetadata_List_LastIndexOf(swigCPtr, IItemMetaData.getCPtr(value));
                return ret;
            }

        /// <summary>
        /// Returns the native result: true when native code removed an element, false otherwise.
        /// </summary>
        public bool Remove(IItemMetaData value) {
                bool ret = ZenvoLinPINVOKE.ItemMetadata_List_Remove(swigCPtr, IItemMetaData.getCPtr(value));
                return ret;
            }
    }
}
