/*
 * Gives managed code read access to the message properties held by a native object, such as
 * subject, sender, recipients, dates and flags, through a wrapper around a native pointer. Each
 * getter passes the stored handle to a matching ZenvoLinPINVOKE entry point and wraps any returned
 * native object in a new owning wrapper. It then rethrows any exception the native side left
 * pending, and only after that returns. Text comes back as SyncString, timestamps as IDateTime or
 * null, recipient sets as IItem_List, and flags and counts as plain values. Dispose, called
 * directly or from the finalizer, deletes the native object only when this wrapper owns it, and
 * zeroes the handle so later calls release nothing.
 */
namespace ZenvoLin {

using System;
using System.Runtime.InteropServices;

public class IHaveEmailProperties : IDisposable {
  /// <summary>
  /// Native pointer paired with this wrapper. HandleRef keeps the wrapper from being collected
  /// while a native call that received the handle is still running. The pointer is zero once the
  /// wrapper is disposed.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object. It is set once by the constructor and
  /// cleared just before the delete, so the delete runs at most once.
  /// </summary>
  private bool swigCMemOwnBase;

  /// <summary>
  /// The pointer is stored unchecked. Pass cMemoryOwn as true only when nothing else frees the
  /// native object, or it would be deleted twice.
  /// </summary>
  internal IHaveEmailProperties(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Lets other wrappers pass this object into native calls. A null wrapper becomes a zero handle
  /// instead of throwing a NullReferenceException.
  /// </summary>
  internal static HandleRef getCPtr(IHaveEmailProperties obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Covers wrappers that were never disposed explicitly by running the same release path as
  /// Dispose.
  /// </summary>
  ~IHaveEmailProperties() {
    Dispose();
  }

  /// <summary>
  /// Locking on the instance serializes concurrent Dispose calls, so the ownership test and the
  /// delete cannot interleave.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      // A zero handle means the object was already released, so a repeated Dispose only suppresses
      // finalization.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          // Ownership is cleared before the native delete, so a later call cannot delete the same
          // object again.
          swigCMemOwnBase = false;
          ZenvoLinPINVOKE.delete_IHaveEmailProperties(swigCPtr);
        }
        // The handle is zeroed for borrowed pointers too, so a disposed wrapper never hands the
        // old pointer on. Getters called after this pass a zero handle.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // With the native side released, the finalizer has nothing left to do.
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// The SyncString is built with ownership set to true, so the caller is responsible for disposing
  /// it. There is no zero check, so a wrapper is returned for every result. The pending-exception
  /// check follows the native call, which turns an error recorded there into a managed exception
  /// instead of a returned value.
  /// </summary>
  public virtual SyncString getSubject() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getSubject(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getSensitivity() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getSensitivity(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Unlike the string getters, this one turns a zero native pointer into null, so callers must
  /// test for null. A non-zero result is owned by the new IDateTime.
  /// </summary>
  public virtual IDateTime getDateTimeReceived() {
    IntPtr cPtr = ZenvoLinPINVOKE.IHaveEmailProperties_getDateTimeReceived(swigCPtr);
    IDateTime ret = (cPtr == IntPtr.Zero) ? null : new IDateTime(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The int is returned by value, so there is nothing to dispose. The pending check is still
  /// needed because a failure on the native side does not show in the number itself.
  /// </summary>
  public virtual int getSize() {
    int ret = ZenvoLinPINVOKE.IHaveEmailProperties_getSize(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getCategory() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getCategory(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getImportance() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getImportance(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Flag getters return the native bool directly. A false can also come from a failing call, which
  /// is why the pending-exception check stays before the return.
  /// </summary>
  public virtual bool getIsSubmitted() {
    bool ret = ZenvoLinPINVOKE.IHaveEmailProperties_getIsSubmitted(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool getIsDraft() {
    bool ret = ZenvoLinPINVOKE.IHaveEmailProperties_getIsDraft(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool getIsFromMe() {
    bool ret = ZenvoLinPINVOKE.IHaveEmailProperties_getIsFromMe(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool getIsResend() {
    bool ret = ZenvoLinPINVOKE.IHaveEmailProperties_getIsResend(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool getIsUnmodified() {
    bool ret = ZenvoLinPINVOKE.IHaveEmailProperties_getIsUnmodified(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same rule as getDateTimeReceived: a zero native pointer gives null, and a non-zero one gives
  /// an owning IDateTime.
  /// </summary>
  public virtual IDateTime getDateTimeSent() {
    IntPtr cPtr = ZenvoLinPINVOKE.IHaveEmailProperties_getDateTimeSent(swigCPtr);
    IDateTime ret = (cPtr == IntPtr.Zero) ? null : new IDateTime(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Each call constructs a new IDateTime, so repeated calls give distinct wrappers, and each one
  /// owns what its native call returned.
  /// </summary>
  public virtual IDateTime getDateTimeCreated() {
    IntPtr cPtr = ZenvoLinPINVOKE.IHaveEmailProperties_getDateTimeCreated(swigCPtr);
    IDateTime ret = (cPtr == IntPtr.Zero) ? null : new IDateTime(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns one SyncString, whereas getCcRecipients returns the same side of the message as an
  /// IItem_List.
  /// </summary>
  public virtual SyncString getDisplayCc() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getDisplayCc(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getDisplayTo() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getDisplayTo(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool getHasAttachments() {
    bool ret = ZenvoLinPINVOKE.IHaveEmailProperties_getHasAttachments(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getCulture() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getCulture(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getLastModifiedName() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getLastModifiedName(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Like the other timestamp getters, this returns null for a zero pointer. The string getters
  /// around it never do.
  /// </summary>
  public virtual IDateTime getLastModifiedTime() {
    IntPtr cPtr = ZenvoLinPINVOKE.IHaveEmailProperties_getLastModifiedTime(swigCPtr);
    IDateTime ret = (cPtr == IntPtr.Zero) ? null : new IDateTime(cPtr, true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool getIsAssociated() {
    bool ret = ZenvoLinPINVOKE.IHaveEmailProperties_getIsAssociated(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getConversationId() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getConversationId(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The sender name, address, routing type and mailbox type are four separate native calls.
  /// Reading all of them costs four crossings and yields four SyncString wrappers to dispose.
  /// </summary>
  public virtual SyncString getSenderName() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getSenderName(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getSenderEmailAddress() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getSenderEmailAddress(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getSenderRoutingType() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getSenderRoutingType(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getSenderMailboxType() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getSenderMailboxType(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Read receipts and delivery receipts are queried by separate calls, and each returns a plain
  /// bool.
  /// </summary>
  public virtual bool getIsReadReceiptRequested() {
    bool ret = ZenvoLinPINVOKE.IHaveEmailProperties_getIsReadReceiptRequested(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool getIsDeliveryReceiptRequested() {
    bool ret = ZenvoLinPINVOKE.IHaveEmailProperties_getIsDeliveryReceiptRequested(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returned as a SyncString like the other text properties, with no decoding on the managed side.
  /// </summary>
  public virtual SyncString getConversationIndex() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getConversationIndex(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getConversationTopic() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getConversationTopic(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The From group mirrors the Sender group: four independent calls, each returning an owning
  /// SyncString.
  /// </summary>
  public virtual SyncString getFromName() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getFromName(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getFromEmailAddress() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getFromEmailAddress(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getFromRoutingType() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getFromRoutingType(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getFromMailboxType() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getFromMailboxType(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getInternetMessageId() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getInternetMessageId(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool getIsRead() {
    bool ret = ZenvoLinPINVOKE.IHaveEmailProperties_getIsRead(swigCPtr);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The ReceivedBy group follows the same four-call pattern, and so does the ReceivedRepresenting
  /// group after it.
  /// </summary>
  public virtual SyncString getReceivedByName() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getReceivedByName(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getReceivedByEmailAddress() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getReceivedByEmailAddress(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getReceivedByRoutingType() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getReceivedByRoutingType(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getReceivedByMailboxType() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getReceivedByMailboxType(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getReceivedRepresentingName() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getReceivedRepresentingName(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getReceivedRepresentingEmailAddress() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getReceivedRepresentingEmailAddress(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getReceivedRepresentingRoutingType() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getReceivedRepresentingRoutingType(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getReceivedRepresentingMailboxType() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getReceivedRepresentingMailboxType(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getCharacterSet() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getCharacterSet(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SyncString getBodyType() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getBodyType(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The body comes back whole in one SyncString. getBodyType and getCharacterSet are separate
  /// calls, so reading all three costs three native crossings.
  /// </summary>
  public virtual SyncString getBody() {
    SyncString ret = new SyncString(ZenvoLinPINVOKE.IHaveEmailProperties_getBody(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A new IItem_List is always returned with ownership of the native list. No zero-pointer check
  /// is made here, unlike the IDateTime getters.
  /// </summary>
  public virtual IItem_List getToRecipients() {
    IItem_List ret = new IItem_List(ZenvoLinPINVOKE.IHaveEmailProperties_getToRecipients(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IItem_List getCcRecipients() {
    IItem_List ret = new IItem_List(ZenvoLinPINVOKE.IHaveEmailProperties_getCcRecipients(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The Bcc list is wrapped the same way as the To and Cc lists. Each call yields its own owning
  /// IItem_List.
  /// </summary>
  public virtual IItem_List getBccRecipients() {
    IItem_List ret = new IItem_List(ZenvoLinPINVOKE.IHaveEmailProperties_getBccRecipients(swigCPtr), true);
    if (ZenvoLinPINVOKE.SWIGPendingException.Pending) throw ZenvoLinPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
