/*
 * Lets the add-in reach engine entry points for sync, stream locations, strong shares, paths and
 * vital stats as extension methods on the engine's interfaces. Each method names an entry point,
 * passes the native handles of its receiver and arguments, and rethrows any exception the engine
 * left pending. Methods that return operations give null for a zero handle, while the Supports
 * methods always wrap the handle they get. A Supports pair is read in order: first tells whether
 * the facet is there, and second wraps it in a Facet subclass, which puts its own handle before
 * each call's arguments.
 */
using System;
using System.Runtime.InteropServices;

namespace ZenvoLin {

/// <summary>
/// Engine calls the add-in's stream and sync code (003 SyncEngineManager) makes in the form of
/// another version of the engine's interface, which the SWIG wrappers beside this file lack:
/// starting an account's sync, the stream manager's facets for adding and removing stream
/// locations (addLocation/add, removeLocation/remove), strong shares, paths and vital stats, a
/// stream's locations and a container's children. Same shape as the generated wrappers: every call goes through the engine
/// entry point of the same name (ZenvoLinEngine.Call), results wrap the handles it returns.
/// </summary>
public static class StreamLocationFacets {
  /// <summary>
  /// Every engine call in this file goes through here, so the pending-exception check follows each
  /// one; when an exception is pending it is thrown in place of the result.
  /// </summary>
  internal static object Call(string name, Type returnType, params object[] args) {
    object ret = ZenvoLinEngine.Call(name, returnType, args);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The engine gives null where it returns no object, so a null becomes IntPtr.Zero and callers
  /// can test every result against zero alike.
  /// </summary>
  internal static IntPtr Handle(object ret) { return ret == null ? IntPtr.Zero : (IntPtr)ret; }

  public static IOperation startSync(this ISyncManager manager, IAccount account) {
    IntPtr cPtr = Handle(Call("ISyncManager_startSync", typeof(IntPtr), ISyncManager.getCPtr(manager).Handle, IAccount.getCPtr(account).Handle));
    // A zero handle means there is no operation, so the caller gets null rather than a wrapper
    // around nothing.
    return cPtr == IntPtr.Zero ? null : new IOperation(cPtr, true);
  }

  public static SupportsCanAddLocationsTo supportsCanAddLocationsTo(this IStreamManager manager) {
    // The pair is wrapped even when the handle is zero; its first then reads false and its second
    // null, since both getters test the handle before calling the engine.
    return new SupportsCanAddLocationsTo(Handle(Call("IStreamManager_supportsCanAddLocationsTo", typeof(IntPtr), IStreamManager.getCPtr(manager).Handle)), true);
  }

  public static SupportsCanRemoveLocationsFrom supportsCanRemoveLocationsFrom(this IStreamManager manager) {
    return new SupportsCanRemoveLocationsFrom(Handle(Call("IStreamManager_supportsCanRemoveLocationsFrom", typeof(IntPtr), IStreamManager.getCPtr(manager).Handle)), true);
  }

  public static SupportsHaveStrongShare supportsHaveStrongShare(this IBehaviorConsultant consultant, IItemStream stream) {
    return new SupportsHaveStrongShare(Handle(Call("IBehaviorConsultant_supportsHaveStrongShare", typeof(IntPtr), IBehaviorConsultant.getCPtr(consultant).Handle, IItemStream.getCPtr(stream).Handle)), true);
  }

  public static SupportsHasVitalStats supportsHasVitalStats(this IBehaviorConsultant consultant, IItem item) {
    return new SupportsHasVitalStats(Handle(Call("IBehaviorConsultant_supportsHasVitalStats", typeof(IntPtr), IBehaviorConsultant.getCPtr(consultant).Handle, IItem.getCPtr(item).Handle)), true);
  }

  /// <summary>
  /// This only builds the operation; add takes the operation returned here, on the same facet.
  /// </summary>
  public static LocationAddOperation addLocation(this ICanAddLocationsTo facet, IItemStream stream, IItem item) {
    IntPtr cPtr = Handle(Call("ICanAddLocationsTo_addLocation", typeof(IntPtr), ICanAddLocationsTo.getCPtr(facet).Handle, IItemStream.getCPtr(stream).Handle, IItem.getCPtr(item).Handle));
    return cPtr == IntPtr.Zero ? null : new LocationAddOperation(cPtr, true);
  }

  public static void add(this ICanAddLocationsTo facet, LocationAddOperation operation) {
    Call("ICanAddLocationsTo_add", typeof(void), ICanAddLocationsTo.getCPtr(facet).Handle, LocationAddOperation.getCPtr(operation).Handle);
  }

  public static SupportsHasPath supportsHasPath(this ICanAddLocationsTo facet) {
    return new SupportsHasPath(Handle(Call("ICanAddLocationsTo_supportsHasPath", typeof(IntPtr), ICanAddLocationsTo.getCPtr(facet).Handle)), true);
  }

  /// <summary>
  /// As with addLocation, the operation returned here is the one remove takes.
  /// </summary>
  public static IOperation removeLocation(this ICanRemoveLocationsFrom facet, IItemStream stream, IItem item) {
    IntPtr cPtr = Handle(Call("ICanRemoveLocationsFrom_removeLocation", typeof(IntPtr), ICanRemoveLocationsFrom.getCPtr(facet).Handle, IItemStream.getCPtr(stream).Handle, IItem.getCPtr(item).Handle));
    return cPtr == IntPtr.Zero ? null : new IOperation(cPtr, true);
  }

  public static void remove(this ICanRemoveLocationsFrom facet, IOperation operation) {
    Call("ICanRemoveLocationsFrom_remove", typeof(void), ICanRemoveLocationsFrom.getCPtr(facet).Handle, IOperation.getCPtr(operation).Handle);
  }

  public static ILocation_List getLocations(this IItemStream stream) {
    return new ILocation_List(Handle(Call("IItemStream_getLocations", typeof(IntPtr), IItemStream.getCPtr(stream).Handle)), true);
  }

  public static IItem_List getChildren(this ICanHaveChildren container) {
    return new IItem_List(Handle(Call("ICanHaveChildren_getChildren", typeof(IntPtr), ICanHaveChildren.getCPtr(container).Handle)), true);
  }
}

/// <summary>Base of the facet pairs: whether the facet is supported (first) and its interface (second).</summary>
public abstract class SupportsFacet<T> : IDisposable where T : class {
  protected HandleRef swigCPtr;
  private readonly string _name;
  private readonly Func<IntPtr, T> _make;
  /// <summary>
  /// name is the engine's class prefix: the getters call name + "_first_get" and name +
  /// "_second_get". make turns the second handle into its interface, so SupportsHasPath reads
  /// SupportsHasPath_second_get and wraps the result in IHasPath.
  /// </summary>
  internal SupportsFacet(string name, IntPtr cPtr, Func<IntPtr, T> make) { _name = name; _make = make; swigCPtr = new HandleRef(this, cPtr); }
  /// <summary>
  /// Dispose makes no engine call; it only drops the handle, after which first is false and second
  /// is null.
  /// </summary>
  public void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
  /// <summary>
  /// A zero handle gives false without asking the engine.
  /// </summary>
  public bool first { get { return swigCPtr.Handle != IntPtr.Zero && (bool)StreamLocationFacets.Call(_name + "_first_get", typeof(bool), swigCPtr.Handle); } }
  public T second {
    get {
      IntPtr cPtr = swigCPtr.Handle == IntPtr.Zero ? IntPtr.Zero : StreamLocationFacets.Handle(StreamLocationFacets.Call(_name + "_second_get", typeof(IntPtr), swigCPtr.Handle));
      // A zero second handle gives null, so a caller should check first, or test second for null,
      // before using the facet.
      return cPtr == IntPtr.Zero ? null : _make(cPtr);
    }
  }
}

/// <summary>A facet interface: a handle the engine answers calls on.</summary>
public abstract class Facet : IDisposable {
  protected HandleRef swigCPtr;
  internal Facet(IntPtr cPtr) { swigCPtr = new HandleRef(this, cPtr); }
  public void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
  internal object Call(string name, Type returnType, params object[] args) {
    // The facet's own handle goes first, so the engine sees it as the receiver; isBase(stream),
    // for example, sends the facet's handle and then the stream's.
    object[] all = new object[args.Length + 1];
    all[0] = swigCPtr.Handle;
    args.CopyTo(all, 1);
    return StreamLocationFacets.Call(name, returnType, all);
  }
}

public class SupportsHaveStrongShare : SupportsFacet<IHaveStrongShare> {
  internal SupportsHaveStrongShare(IntPtr cPtr, bool cMemoryOwn) : base("SupportsHaveStrongShare", cPtr, p => new IHaveStrongShare(p)) { }
}

public class IHaveStrongShare : Facet {
  internal IHaveStrongShare(IntPtr cPtr) : base(cPtr) { }
}

public class SupportsHasPath : SupportsFacet<IHasPath> {
  internal SupportsHasPath(IntPtr cPtr, bool cMemoryOwn) : base("SupportsHasPath", cPtr, p => new IHasPath(p)) { }
}

public class IHasPath : Facet {
  internal IHasPath(IntPtr cPtr) : base(cPtr) { }
  /// <summary>
  /// The engine answers with the stream's isDefaultStream value, so an account's default stream is
  /// the base of its paths.
  /// </summary>
  public bool isBase(IItemStream stream) { return (bool)Call("IHasPath_isBase", typeof(bool), IItemStream.getCPtr(stream).Handle); }
}

public class SupportsHasVitalStats : SupportsFacet<IHasVitalStats> {
  internal SupportsHasVitalStats(IntPtr cPtr, bool cMemoryOwn) : base("SupportsHasVitalStats", cPtr, p => new IHasVitalStats(p)) { }
}

public class IHasVitalStats : Facet {
  internal IHasVitalStats(IntPtr cPtr) : base(cPtr) { }
  public IItemAttributes getAttributes() {
    IntPtr cPtr = StreamLocationFacets.Handle(Call("IHasVitalStats_getAttributes", typeof(IntPtr)));
    // An item whose attributes come back as a zero handle gives null here rather than an empty
    // wrapper.
    return cPtr == IntPtr.Zero ? null : new IItemAttributes(cPtr);
  }
}

/// <summary>An item's source-system attributes (such as "pidl"), as a map.</summary>
public class IItemAttributes : Facet {
  internal IItemAttributes(IntPtr cPtr) : base(cPtr) { }
  /// <summary>
  /// Unlike getAttributes, this wraps the returned handle even when it is zero.
  /// </summary>
  public IItemPropertyMap toAssoVec() { return new IItemPropertyMap(StreamLocationFacets.Handle(Call("IItemAttributes_toAssoVec", typeof(IntPtr))), true); }
}

}
