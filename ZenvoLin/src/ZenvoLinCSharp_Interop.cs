/*
 * Defines IProvider_List, a managed list interface over a native list of IProvider. Its indexer,
 * counts, range operations and copies each forward to ZenvoLinPINVOKE, and most of them rethrow
 * native errors as managed exceptions afterwards. The nested enumerator walks the list through
 * Count and the indexer, and it stops once the size differs from the size it saw when created.
 * IProxyConfiguration wraps a native proxy configuration. When a subclass overrides
 * getProxyConfigurationForUrl and is created through the public constructor, a delegate is
 * registered so that native calls are routed back into that override.
 */
namespace ZenvoLin {
    using System;
    using System.Runtime.InteropServices;

    public class IProvider_List : IDisposable, System.Collections.Generic.IEnumerable<IProvider>
            , System.Collections.IEnumerable {

        private HandleRef swigCPtr;
        /// <summary>
        /// Protected rather than private, so derived classes can read or clear ownership before
        /// Dispose(bool) runs.
        /// </summary>
        protected bool swigCMemOwn;

        internal IProvider_List(IntPtr cPtr, bool cMemoryOwn) {
            swigCMemOwn = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(IProvider_List obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        ~IProvider_List() {
            // The finalizer passes false and Dispose passes true, but Dispose(bool) does the same
            // work for both values.
            Dispose(false);
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) {
            // The flag is cleared before the delete and the handle is then zeroed, so repeated or
            // concurrent disposal deletes the native list only once.
            lock(this) {
                if (swigCPtr.Handle != IntPtr.Zero) {
                    if (swigCMemOwn) {
                        swigCMemOwn = false;
                        ZenvoLinPINVOKE.delete_IProvider_List(swigCPtr);
                    }
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
            }
        }

        // Cheat, make the constructor public to allow users to instantiate
        // class directly when they can't always inherit.
        public IProvider_List(global::System.Collections.IEnumerable c) : this() {
            // The parameterless constructor first creates an empty owned native list. Each element
            // is then added in order, and any element that is not an IProvider makes the foreach
            // cast throw InvalidCastException.
            if (c == null)
                throw new ArgumentNullException("c");
            foreach (IProvider element in c) {
                this.Add(element);
            }
        }

        /// <summary>
        /// The generic overload fills the list the same way, but it needs no cast.
        /// </summary>
        public IProvider_List(global::System.Collections.Generic.IEnumerable<IProvider> c) : this() {
            if (c == null)
                throw new ArgumentNullException("c");
            foreach (IProvider element in c) {
                this.Add(element);
            }
        }

        /// <summary>
        /// Both flags report a growable, writable list, which matches Add, Insert and the indexer
        /// setter.
        /// </summary>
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
        /// Reads go through getitem, while CopyTo uses getitemcopy. In both cases each read builds
        /// a new wrapper that owns its native pointer.
        /// </summary>
        public IProvider this[int index] {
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
            // The value is compared with the current size before reserving. With 5 elements,
            // setting 3 throws, and setting 10 calls reserve(10).
            set {
                if (value < size())
                    throw new ArgumentOutOfRangeException("Capacity");
                reserve((uint)value);
            }
        }

        public int Count {
            get {
                // Native sizes are unsigned, and they are narrowed to int here and in Capacity.
                return (int)size();
            }
        }

        /// <summary>
        /// Reports false even though Dispose takes a lock; the list operations themselves take
        /// none.
        /// </summary>
        public bool IsSynchronized {
            get {
                return false;
            }
        }

        public void CopyTo(IProvider[] array) {
            // Both short overloads copy the whole list, starting at element 0.
            CopyTo(0, array, 0, this.Count);
        }

        public void CopyTo(IProvider[] array, int arrayIndex) {
            CopyTo(0, array, arrayIndex, this.Count);
        }

        /// <summary>
        /// Arguments are checked before anything is copied, so no element is written unless the
        /// whole range fits. With Count 4, index 2 and count 3, 2 + 3 &gt; 4 throws
        /// ArgumentException.
        /// </summary>
        public void CopyTo(int index, IProvider[] array, int arrayIndex, int count) {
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
            if (index + count > this.Count || arrayIndex + count > array.Length)
                throw new ArgumentException("Number of elements to copy is too large.");
            // Elements come from getitemcopy and are written with SetValue, one native call for
            // each element.
            for (int i = 0; i < count; i++)
                array.SetValue(getitemcopy(index + i), arrayIndex + i);
        }

        public IProvider[] ToArray() {
            // The array is sized from Count, which is read before the copy takes its own Count.
            IProvider[] array = new IProvider[this.Count];
            this.CopyTo(array);
            return array;
        }

        System.Collections.Generic.IEnumerator<IProvider> System.Collections.Generic.IEnumerable<IProvider>.GetEnumerator() {
            return new IProvider_ListEnumerator(this);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return new IProvider_ListEnumerator(this);
        }

        /// <summary>
        /// The public overload returns the concrete enumerator, so foreach on this type binds to it
        /// directly; the two explicit interface versions return the same kind.
        /// </summary>
        public IProvider_ListEnumerator GetEnumerator() {
            return new IProvider_ListEnumerator(this);
        }

        public void Clear() {
            // Clear, like the parameterless Reverse, checks for no pending native exception
            // afterwards.
            ZenvoLinPINVOKE.IProvider_List_Clear(swigCPtr);
        }

        public void Add(IProvider x) {
            ZenvoLinPINVOKE.IProvider_List_Add(swigCPtr, IProvider.getCPtr(x));
            if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
        }

        private uint size() {
            uint ret = ZenvoLinPINVOKE.IProvider_List_size(swigCPtr);
            return ret;
        }

        private uint capacity() {
            uint ret = ZenvoLinPINVOKE.IProvider_List_capacity(swigCPtr);
            return ret;
        }

        /// <summary>
        /// Capacity calls this only after its own size check.
        /// </summary>
        private void reserve(uint n) {
            ZenvoLinPINVOKE.IProvider_List_reserve(swigCPtr, n);
        }

        /// <summary>
        /// Creates a new, empty native list that this wrapper owns; the IEnumerable constructors
        /// chain to it.
        /// </summary>
        public IProvider_List() : this(ZenvoLinPINVOKE.new_IProvider_List__SWIG_0(), true) {
        }

        /// <summary>
        /// Builds a separate native list from other, and the new wrapper owns it.
        /// </summary>
        public IProvider_List(IProvider_List other) : this(ZenvoLinPINVOKE.new_IProvider_List__SWIG_1(IProvider_List.getCPtr(other)), true) {
            if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Preallocates space for the given number of elements; a rejected value reaches the caller
        /// as the pending native exception.
        /// </summary>
        public IProvider_List(int capacity) : this(ZenvoLinPINVOKE.new_IProvider_List__SWIG_2(capacity), true) {
            if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
        }

        private IProvider getitemcopy(int index) {
            IntPtr cPtr = ZenvoLinPINVOKE.IProvider_List_getitemcopy(swigCPtr, index);
            // A zero pointer gives null; otherwise the wrapper owns the pointer it received.
            IProvider ret = (cPtr == IntPtr.Zero) ? null : new IProvider(cPtr, true);
            if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        private IProvider getitem(int index) {
            IntPtr cPtr = ZenvoLinPINVOKE.IProvider_List_getitem(swigCPtr, index);
            IProvider ret = (cPtr == IntPtr.Zero) ? null : new IProvider(cPtr, true);
            if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        private void setitem(int index, IProvider val) {
            // The value is passed as its native handle, and null becomes a zero pointer.
            ZenvoLinPINVOKE.IProvider_List_setitem(swigCPtr, index, IProvider.getCPtr(val));
            if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
        }

        public void AddRange(IProvider_List values) {
            // Range arguments are passed as native list handles. The range and index methods below
            // leave bounds checks to the native side and rethrow what it reports.
            ZenvoLinPINVOKE.IProvider_List_AddRange(swigCPtr, IProvider_List.getCPtr(values));
            if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
        }

        public IProvider_List GetRange(int index, int count) {
            IntPtr cPtr = ZenvoLinPINVOKE.IProvider_List_GetRange(swigCPtr, index, count);
            // GetRange returns a new owned list wrapper, or null if native code returns a zero
            // pointer.
            IProvider_List ret = (cPtr == IntPtr.Zero) ? null : new IProvider_List(cPtr, true);
            if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public void Insert(int index, IProvider x) {
            ZenvoLinPINVOKE.IProvider_List_Insert(swigCPtr, index, IProvider.getCPtr(x));
            if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
        }

        public void InsertRange(int index, IProvider_List values) {
            ZenvoLinPINVOKE.IProvider_List_InsertRange(swigCPtr, index, IProvider_List.getCPtr(values));
            if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
        }

        public void RemoveAt(int index) {
            ZenvoLinPINVOKE.IProvider_List_RemoveAt(swigCPtr, index);
            if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
        }

        public void RemoveRange(int index, int count) {
            ZenvoLinPINVOKE.IProvider_List_RemoveRange(swigCPtr, index, count);
            if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Static: builds a new native list holding value count times, and the wrapper owns that
        /// list.
        /// </summary>
        public static IProvider_List Repeat(IProvider value, int count) {
            IntPtr cPtr = ZenvoLinPINVOKE.IProvider_List_Repeat(IProvider.getCPtr(value), count);
            IProvider_List ret = (cPtr == IntPtr.Zero) ? null : new IProvider_List(cPtr, true);
            if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        public void Reverse() {
            ZenvoLinPINVOKE.IProvider_List_Reverse__SWIG_0(swigCPtr);
        }

        public void Reverse(int index, int count) {
            // Unlike the parameterless Reverse, this overload checks for a native exception,
            // because index and count can be out of range.
            ZenvoLinPINVOKE.IProvider_List_Reverse__SWIG_1(swigCPtr, index, count);
            if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
        }

        public void SetRange(int index, IProvider_List values) {
            ZenvoLinPINVOKE.IProvider_List_SetRange(swigCPtr, index, IProvider_List.getCPtr(values));
            if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
        }

        // Type-safe enumerator
        /// Note that the IEnumerator documentation requires an InvalidOperationException to be thrown
        /// whenever the collection is modified. This has been done for changes in the size of the
        /// collection but not when one of the elements of the collection is modified as it is a bit
        /// tricky to detect unmanaged code that modifies the collection under our feet.
        public sealed class IProvider_ListEnumerator : System.Collections.Generic.IEnumerator<IProvider>
        , System.Collections.IEnumerator {

            /// <summary>
            /// List being walked; the enumerator never disposes it.
            /// </summary>
            private IProvider_List collectionRef;

            /// <summary>
            /// -1 means MoveNext has not yet succeeded since construction or Reset.
            /// </summary>
            private int currentIndex;

            /// <summary>
            /// Element cached by the last successful MoveNext; null tells Current that no valid
            /// element is held.
            /// </summary>
            private object currentObject;

            /// <summary>
            /// Count taken at construction, used to detect Add or Remove calls made during
            /// enumeration.
            /// </summary>
            private int currentSize;

            public IProvider_ListEnumerator(IProvider_List collection) {
                collectionRef = collection;
                currentIndex = -1;
                currentObject = null;
                currentSize = collectionRef.Count;
            }

            // Type-safe iterator Current
            public IProvider Current {
                get {
                    // The checks run in order: not started, then past the end, then no cached
                    // element. An element that the indexer returned as null also fails the last
                    // check.
                    if (currentIndex == -1)
                        throw new InvalidOperationException("Enumeration not started.");
                    if (currentIndex > currentSize - 1)
                        throw new InvalidOperationException("Enumeration finished.");
                    if (currentObject == null)
                        throw new InvalidOperationException("Collection modified.");
                    return (IProvider)currentObject;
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
                // Moves only if the next index is in range and the size still equals the snapshot.
                // With a snapshot of 3, an Add that makes Count 4 causes the next call to return
                // false.
                bool moveOkay = (currentIndex + 1 < size) && (size == currentSize);
                if (moveOkay) {
                    currentIndex++;
                    // Each step reads through the indexer, so every element yields a new wrapper.
                    currentObject = collectionRef[currentIndex];
                } else {
                    currentObject = null;
                }
                return moveOkay;
            }

            public void Reset() {
                // The position is cleared before the size check, so the enumerator is rewound even
                // when the check throws.
                currentIndex = -1;
                currentObject = null;
                if (collectionRef.Count != currentSize) {
                    throw new InvalidOperationException("Collection modified.");
                }
            }

            public void Dispose() {
                // Only resets the position and releases nothing; the list remains owned by its own
                // wrapper.
                currentIndex = -1;
                currentObject = null;
            }
        }

    }
    /// <summary>
    /// Derived classes that use the public constructor can answer native proxy lookups through
    /// their override of getProxyConfigurationForUrl.
    /// </summary>
    public class IProxyConfiguration : IDisposable {
        private HandleRef swigCPtr;
        private bool swigCMemOwnBase;

        internal IProxyConfiguration(IntPtr cPtr, bool cMemoryOwn) {
            swigCMemOwnBase = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        internal static HandleRef getCPtr(IProxyConfiguration obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        ~IProxyConfiguration() {
            Dispose();
        }

        public virtual void Dispose() {
            lock(this) {
                if (swigCPtr.Handle != IntPtr.Zero) {
                    if (swigCMemOwnBase) {
                        swigCMemOwnBase = false;
                        ZenvoLinPINVOKE.delete_IProxyConfiguration(swigCPtr);
                    }
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Native code passes a URL pointer and receives a pointer to a proxy list.
        /// </summary>
        public delegate IntPtr SwigDelegateIProxyConfiguration_0(IntPtr url);

        /// <summary>
        /// The base version calls the native implementation and wraps the result as an owned list.
        /// Overrides replace it for calls that come through the registered delegate.
        /// </summary>
        public virtual Proxy_List getProxyConfigurationForUrl(SyncString url) {
            Proxy_List ret = new Proxy_List(ZenvoLinPINVOKE.IProxyConfiguration_getProxyConfigurationForUrl(swigCPtr, SyncString.getCPtr(url)), true);
            if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }
        /// <summary>
        /// Kept in a field so the delegate handed to native code stays reachable for as long as
        /// this object does.
        /// </summary>
        private SwigDelegateIProxyConfiguration_0 swigDelegate0;
        private void SwigDirectorConnect() {
            // The delegate is created only when a subclass overrides the method; otherwise
            // swigDelegate0 stays null and null is what gets passed to director_connect.
            if(SwigDerivedClassHasMethod("getProxyConfigurationForUrl", swigMethodTypes0)) swigDelegate0 = new SwigDelegateIProxyConfiguration_0(SwigDirectorMethodgetProxyConfigurationForUrl);
            ZenvoLinPINVOKE.IProxyConfiguration_director_connect(swigCPtr, swigDelegate0);
        }

        private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
            // The lookup is by exact parameter types, so it finds the most-derived override. For a
            // subclass that overrides the method, DeclaringType is that subclass and IsSubclassOf
            // is true; for IProxyConfiguration itself, the result is false.
            System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, methodTypes, null);
            bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(IProxyConfiguration));
            return hasDerivedMethod;
        }

        private IntPtr SwigDirectorMethodgetProxyConfigurationForUrl(IntPtr url) {
            // The URL is wrapped with ownership false, so the managed SyncString does not delete
            // the native string. Only the raw handle of the returned list goes back to native
            // code.
            return Proxy_List.getCPtr(getProxyConfigurationForUrl(new SyncString(url, false))).Handle;
        }

        /// <summary>
        /// Must match the method's parameter list, or GetMethod will not find the override.
        /// </summary>
        private static Type[] swigMethodTypes0 = new Type[] { typeof(SyncString) };

        // Constructor used by derived classes to provide the director connection
        public IProxyConfiguration() : this(ZenvoLinPINVOKE.new_IProxyConfiguration(), true) {
            // Runs after the chained constructor has set swigCPtr, which director_connect needs.
            // The internal pointer constructor skips this step, so wrappers around existing native
            // objects register no delegate.
            SwigDirectorConnect();
        }
    }
}
