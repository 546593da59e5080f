/*
 * Files Outlook mail items to a chosen content destination as they are sent. SendAndFile checks
 * the item, opens a location picker when no destination is given, and runs the send checks. It
 * then tags the item with a destination id user property and a BillingInformation marker, caches
 * the destination under that id, and sends the item. Items_ItemAdd later hands added mail items to
 * ProcessItem, which finds the cached destination by the stored id, queues an upload, and marks
 * the item with an "mde" property so the upload is not repeated. Every COM object taken from an
 * item is released through Release.
 */
using Galsarel.Diagnostics.Client;
using Galsarel.General;
using Galsarel.General.Configuration;
using Galsarel.General.Interfaces;
using Galsarel.General.Resources;
using Galsarel.General.Utilities;
using Galsarel.Notifications;
using Galsarel.Outlook.Interfaces;
using Galsarel.Outlook.Interfaces.Enums;
using Galsarel.Outlook.PST;
using Galsarel.Outlook.UI.Upload;
using Galsarel.Outlook.Upload;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using Galsarel.Notifications.Interface;
using Galsarel.Notifications.Interfaces;
using Galsarel.Notifications.UI;
using Application = Microsoft.Office.Interop.Outlook.Application;
using Exception = System.Exception;
using FormsApp = System.Windows.Forms;

namespace Galsarel.Outlook.SendPlusFile
{
    public partial class SendPlusFileManager
    {
        public EventHandler<AlertEventArgs> AlertNotification;

        private Inspectors _inspectors;
        /// <summary>
        /// Tracks live inspector wrappers by their Id; WrapInspector adds an entry and the
        /// wrapper's Closed event removes it through WrapperClosed.
        /// </summary>
        private readonly Dictionary<Guid, InspectorWrapper> _wrappedInspectors = new Dictionary<Guid, InspectorWrapper>();
        /// <summary>
        /// Maps the destination id string written into the DestinationId user property to its
        /// content item. WriteProperties fills it and ProcessItem reads it, so an id missing from
        /// this map makes ProcessItem return without uploading.
        /// </summary>
        private readonly Dictionary<string, IContentItem> _destinations = new Dictionary<string, IContentItem>();
        /// <summary>
        /// Sent-items folders already watched, compared by EntryID. While this is still null, the
        /// loop in HasMonitoredSentItemsFolder throws, its catch returns false, and
        /// CanSendWithFileNow refuses the send.
        /// </summary>
        private List<MapiCollectionInfo> _sentItemsInfo;
        public PendingUploads PendingUploads
        {
            get { return _pendingUploads; }
        }
        public int MaxUploadCount { get; private set; }
        private static SendPlusFileManager _singleton = new SendPlusFileManager();
        public static SendPlusFileManager Instance = new SendPlusFileManager();

        /// <summary>
        /// Value stored in BillingInformation to mark an item for filing; ProcessItem ignores any
        /// item whose BillingInformation does not compare equal to it.
        /// </summary>
        const string FileToSharePoint = "FileViaEngage";
        /// <summary>
        /// Name of the text user property that carries the destination id from WriteProperties to
        /// ProcessItem.
        /// </summary>
        const string DestinationId = "DestinationId";
        private readonly PendingUploads _pendingUploads = new PendingUploads();

        private SendPlusFileManager()
        {
            // Reads the "MaxUploads" local setting and uses 50 when it gives no value.
            MaxUploadCount = LocalSettings.Value<int>("MaxUploads", 50);
        }

        #region Events

        /// <summary>
        /// Works in two passes. The first shows a message box for each item with no recipients or
        /// an unresolved recipient; the second files items only if none failed. With three items
        /// where the second has no recipients, one message appears and none of the three is filed.
        /// </summary>
        public void SendPlusFileFiles_EventHandler(object sender, UploadEventArgs e)
        {
            // along with the upload event(1st time the dialog open) check for recipients
            Boolean isRecipientsAdded = true;
            foreach (var item in e.Items)
            {
                var mailItem = item as MailItem;
                
                if (!mailItem.Recipients.ResolveAll() || mailItem.Recipients.Count == 0)
                {
                    System.Windows.Forms.MessageBox.Show(Strings.Message_OutlookOnline_SendAndFile_NoRecipients, AppStrings.Format("Generic_Product_Name"), FormsApp.MessageBoxButtons.OK);
                    isRecipientsAdded = false;
                }
            }

            if (isRecipientsAdded)
            {
                foreach (var item in e.Items)
                {
                    // A null e.Destination makes SendAndFile open the location picker for that
                    // item.
                    SendAndFile((MailItem)item, e.Destination, e.ItemType, e.ChooseLocation);
                }
            }
        }

        #endregion

        #region Private Methods

        private void WrapInspector(Inspector inspector)
        {
            // A null wrapper leaves the inspector untracked, with no Closed handler attached.
            InspectorWrapper wrapper = InspectorWrapper.GetWrapperFor(inspector);

            if (wrapper != null)
            {
                wrapper.Closed += sender => WrapperClosed(sender.Id);
                // The indexer replaces any wrapper already stored under the same Id instead of
                // throwing, as Add would.
                _wrappedInspectors[wrapper.Id] = wrapper;
            }
        }

        private void WrapperClosed(Guid id)
        {
            _wrappedInspectors.Remove(id);
        }

        public void InitializeSentItemsMonitor()
        {
            try
            {
                // The list is reset on each call, so earlier monitored folders are forgotten. If
                // there is no session or Sent Mail folder, it stays empty.
                _sentItemsInfo = new List<MapiCollectionInfo>();

                // get the MAPI datasource
                NameSpace mapiNameSpace = HostAddIn.GetMapiSession();

                if (mapiNameSpace == null)
                {
                    return;
                }

                MAPIFolder sentMailFolder = mapiNameSpace.GetDefaultFolder(OlDefaultFolders.olFolderSentMail);

                if (sentMailFolder == null)
                {
                    return;
                }
                AddFolderToSentItemsMonitors(sentMailFolder);
            }
            catch (Exception)
            {
                throw;
            }
        }
        public bool IsConnectedToExchange()
        {
            bool success = false;

            // Connected means online or cached-connected (full or drizzle); every other mode,
            // including any value not listed, counts as not connected.
            OlExchangeConnectionMode connectionMode = HostAddIn.GetMapiSession().ExchangeConnectionMode;

            switch (connectionMode)
            {
                case OlExchangeConnectionMode.olDisconnected:
                case OlExchangeConnectionMode.olNoExchange:
                case OlExchangeConnectionMode.olOffline:
                case OlExchangeConnectionMode.olCachedDisconnected:
                    success = false;
                    break;

                case OlExchangeConnectionMode.olCachedConnectedDrizzle:
                case OlExchangeConnectionMode.olCachedConnectedFull:
                case OlExchangeConnectionMode.olOnline:
                    success = true;
                    break;

                default:
                    success = false;
                    break;
            }

            return success;
        }

        /// <summary>
        /// Returns true when the item's save-to folder is already monitored. With addFolder set, an
        /// unmonitored folder is added and the result of that add is returned. A null save folder,
        /// or any exception, gives false.
        /// </summary>
        private bool HasMonitoredSentItemsFolder(MailItem item, bool addFolder)
        {
            bool found = false;

            try
            {
                if (item.SaveSentMessageFolder != null)
                {
                    //Linq was not working due to COM Interop object. EntryID property was null, cast to specific - eg. Folder - was then throwing an exception
                    foreach (MapiCollectionInfo info in _sentItemsInfo)
                    {
                        // Matches on EntryID strings because the COM folder objects cannot be
                        // compared directly.
                        if (info.Folder.EntryID == item.SaveSentMessageFolder.EntryID)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found && addFolder)
                    {
                        found = AddFolderToSentItemsMonitors(item.SaveSentMessageFolder);
                    }
                }
            }
            catch (Exception)
            {
                found = false;
            }
            return found;

        }

        /// <summary>
        /// Exceptions are logged, not rethrown, so a failure here is not raised back to the event
        /// source. Items that are not mail items are logged and skipped.
        /// </summary>
        private void Items_ItemAdd(object item)
        {
            
            try
            {
                MailItem mailItem = item as MailItem;

                if (mailItem == null)
                {
                    LoggingManager.Instance.Warn("Failed to resolve the item added as a MailItem");
                    return;
                }

                // allowDelete is true here, so in Move mode the item goes to recovered items once
                // it has been processed.
                ProcessItem(mailItem, true);
            }
            catch (Exception ex)
            {
                LoggingManager.Instance.Error(ex.ToString());
            }
        }

        // Retrieve the destination from the item and send it to SharePoint.
        private void ProcessItem(MailItem mailItem, bool allowDelete)
        {
            // Only items tagged by WriteProperties go further.
            if (mailItem.BillingInformation == null || mailItem.BillingInformation.CompareTo(FileToSharePoint) != 0)
            {
                return;
            }
            UserProperties props = mailItem.UserProperties;
            UserProperty prop = props.Find(DestinationId, Type.Missing);
            string destId = prop.Value;

            //it's possible that this one will be null - we want to wait until the MDE is set before (post Outlook restart)
            //attempting to deal with it.
            if (!MDEPropertiesSet(mailItem))
            {
                // The upload runs only while the "mde" marker is unset, so an item seen a second
                // time is not uploaded again.
                IContentItem destination;
                _destinations.TryGetValue(destId, out destination);

                if (destination == null)
                {
                    return;
                }

                List<object> items = new List<object> { mailItem };

                bool hasErrors = false;
                UploadHelper uploadHelper = new UploadHelper();
                // hasErrors is set through the ref argument when adding the upload fails.
                uploadHelper.AddUpload(items, null, destination, UploadManager.Instance.UploadMode, true, ref hasErrors);
                UploadManager.Instance.ShowToastWindow(1, destination);

                if (!hasErrors)
                {
                    // The "mde" marker is written only after a clean add, so an item whose upload
                    // failed stays unmarked and is uploaded again the next time it is processed.
                    WriteMDEProperties(mailItem, 0);
                }
            }

            // Runs whether or not an upload happened or reported errors. In Move mode with
            // allowDelete the item is moved to recovered items; otherwise only its COM reference
            // is released.
            if (allowDelete && UploadModeType.Move == UploadManager.Instance.UploadMode)
            {
                RecoveryManager.Instance.MoveToRecoveredItems(mailItem, true);
            }
            else
            {
                Release(mailItem);
            }
        }

        public void SendAndFile(MailItem mailItem, IContentItem destination, UploadItemType itemType, bool locationPrompt = false)
        {
            // In Link mode, an item with paperclip attachments is refused with an error tile and
            // is not sent.
            if (UploadManager.Instance.UploadMode == UploadModeType.Link && AttachmentHelper.HasPaperClipAttachments(mailItem))
            {
                // display failure message
                // stop from being sent
                var tile = Dialogs.ErrorMessageDialogWithoutTryAgainLater(AppStrings.Format("Title_SendPlusFile_StopFileBeforeSend"), Strings.Message_SendPlusFile_StopSendWithAttachments);
                NotificationManager.Instance.ShowPaneWithTile(PaneType.Upload, tile);
                return;
            }
            try
            {
                bool? result = null;
                IList itemsForFiling = null;
                // The picker opens only when ContentManager knows the accounts folder and has a
                // non-null root for it; otherwise destination stays null and nothing is sent.
                if (destination == null)
                {
                    Folder accountFolder = PSTManager.Instance.AccountsFolder;

                    if (ContentManager.Instance.Contains(accountFolder.EntryID))
                    {
                        List<object> items = new List<object> {mailItem};
                        List<ChecklistItem> checklistitems = CreateCheckListItems(items, itemType);
                        IContentItem root = ContentManager.Instance[accountFolder.EntryID];

                        if (root != null)
                        {
                            LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.E8_SendToSP_DialogOpen));
                            // Dispatcher.Invoke blocks until the modal dialog closes on the UI
                            // thread, so result, destination and itemsForFiling are set before the
                            // check below reads them.
                            Interfaces.HostAddIn.Dispatcher.Invoke(() =>
                            {
                                var uploadWindow = new UploadWindow(checklistitems, root, itemType, false, true);
                                uploadWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;

                                result = uploadWindow.ShowDialog();
                                destination = uploadWindow.SelectedLocation;
                                itemsForFiling = uploadWindow.SelectedItems;
                            });
                        }
                    }
                }

                // Sending needs a confirmed dialog (ShowDialog returned true), a chosen location,
                // a non-null selection and an open active inspector.
                if (destination != null && result.HasValue && result.Value && itemsForFiling != null && HostAddIn.Application.ActiveInspector() != null)
                {
                    // Without this, SendPlusFile fails the second time
                    if (mailItem != null)
                    {
                        // Recipients are resolved again because they may have been edited while
                        // the dialog was open.
                        if (!mailItem.Recipients.ResolveAll() || mailItem.Recipients.Count == 0)
                        {
                            System.Windows.Forms.MessageBox.Show(Strings.Message_OutlookOnline_SendAndFile_NoRecipients, AppStrings.Format("Generic_Product_Name"), FormsApp.MessageBoxButtons.OK);
                        }
                        else
                        {
                            try
                            {
                                string reason;
                                bool tryLater;

                                // tryLater reports a lost Exchange connection; reason carries the
                                // text for the other refusals.
                                if (CanSendWithFileNow(mailItem, out reason, out tryLater))
                                {
                                    // Properties are written and saved before Send so the sent
                                    // copy carries the marker and destination id that ProcessItem
                                    // looks for.
                                    WriteProperties(mailItem, destination);
                                    mailItem.Send();
                                }
                                else
                                {
                                    // logging gestures
                                    LoggingManager.Instance.Gesture(new Gesture(Gesture.EngageGesture.E11_SendingFileFailed));
                                    // A try-later case gets the plain error tile; other refusals
                                    // get the detailed tile with the reason, which is empty when
                                    // the sent-items folder check failed.
                                    INotificationTile tile = tryLater ? Dialogs.ErrorMessageDialog(AppStrings.Format("Title_SendPlusFile_StopFileBeforeSend"), Strings.Message_SendPlusFile_StopFileBeforeSend) :
                                        Dialogs.ErrorMessageDialogActionDetail(AppStrings.Format("Title_SendPlusFile_StopFileBeforeSend"), Strings.Message_SendPlusFile_StopFileBeforeSend, reason);

                                    NotificationManager.Instance.ShowPaneWithTile(PaneType.Upload, tile);
                                }
                            }
                            catch (Exception ex)
                            {
                                LoggingManager.Instance.Error(ex.ToString());
                            }
                        }
                    }
                    // The item's COM reference is released whether it was sent, refused, or had no
                    // recipients.
                    Release(mailItem);
                }
            }
            catch (Exception ex)
            {
                LoggingManager.Instance.Error(ex.ToString());
            }

            // Runs on every path past the Link-mode check, including after logged exceptions.
            GC.Collect();
        }

        /// <summary>
        /// Checks are tried in order (Exchange connection, deferred delivery, DeleteAfterSubmit,
        /// sent-items folder), and the first failure decides. Only the connection check sets
        /// tryLater. The folder check gives no message, and any exception also returns false.
        /// </summary>
        private bool CanSendWithFileNow(MailItem mailItem, out string userMessage, out bool tryLater)
        {
            userMessage = "";
            tryLater = false;

            try
            {
                //check to see if we're connected to Exchange at the moment
                if (!IsConnectedToExchange())
                {
                    LoggingManager.Instance.Warn("CanSendWithFileNow failed - no connection to Exchange.");
                    tryLater = true;
                    return false;
                }

                //check for deferred delivery.
                if (HasDeferredDelivery((mailItem)))
                {
                    LoggingManager.Instance.Warn("CanSendWithFileNow failed - deferred delivery.");
                    userMessage = Strings.Message_SendPlusFile_StopFileBeforeSend_ReasonDeferredDelivery;
                    return false;
                }

                //check for delete after submit.
                if (mailItem.DeleteAfterSubmit)
                {
                    LoggingManager.Instance.Warn("CanSendWithFileNow failed - delete after submit.");
                    userMessage = Strings.Message_SendPlusFile_StopFileBeforeSend_ReasonDeleteAfterSubmit;
                    return false;
                }

                // addFolder is true, so an item whose save folder is not yet monitored gets it
                // added, and the send is allowed if that add succeeds.
                if (!HasMonitoredSentItemsFolder(mailItem, true))
                {

                    LoggingManager.Instance.Warn("CanSendWithFileNow failed - no sent items folder.");
                    return false;
                }

            }
            catch (Exception ex)
            {
                LoggingManager.Instance.Error(ex.ToString());
                return false;
            }

            return true;
        }

        // Return true if the item has a deferred delivery.
        private bool HasDeferredDelivery(MailItem item)
        {
            bool hasDeferred = false;

            try
            {
                DateTime defDate = new DateTime(4501, 1, 1, 0, 0, 0);
                // (from the Outlook documentation) When no deferred delivery has been specified, this time property is '4501/1/1' when localized for US English. If MAPI doesn't support this property, this time property is '1980/1/1'. 
                hasDeferred = item.DeferredDeliveryTime != defDate;
            }
            catch (Exception ex)
            {
                LoggingManager.Instance.Error(ex.ToString());
                hasDeferred = false;
            }

            return hasDeferred;
        }
        
        /// <summary>
        /// In Attachment mode, each mail item gives one entry per paperclip attachment, named by
        /// its DisplayName. Otherwise each mail, document, appointment or meeting item gives one
        /// entry named by its Subject, and other item types are skipped.
        /// </summary>
        private List<ChecklistItem> CreateCheckListItems(IEnumerable items, UploadItemType itemType)
        {
            List<ChecklistItem> checklistitems = new List<ChecklistItem>();

            if (itemType == UploadItemType.Attachment)
            {
                foreach (var item in items)
                {
                    if (item is MailItem)
                    {
                        MailItem mail = item as MailItem;
                        // Outlook collections are 1-based, so the loop runs from 1 through Count.
                        for (int i = 1; i <= mail.Attachments.Count; i++)
                        {
                            Attachment attach = mail.Attachments[i];
                            // The HTML body is passed along with the attachment for the paperclip
                            // test.
                            if (AttachmentHelper.IsPaperClipAttachment(attach, mail.HTMLBody))
                            {
                                checklistitems.Add(new ChecklistItem(attach.DisplayName, attach, true));
                                LoggingManager.Instance.Debug(">>>>>>>>>Add Attachment Item: {0}", attach.FileName);
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (var item in items)
                {
                    if (item is MailItem)
                    {
                        MailItem mail = item as MailItem;
                        checklistitems.Add(new ChecklistItem(mail.Subject, mail, true));
                    }
                    else if (item is DocumentItem)
                    {
                        DocumentItem doc = item as DocumentItem;
                        checklistitems.Add(new ChecklistItem(doc.Subject, doc, true));
                    }
                    else if (item is AppointmentItem)
                    {
                        AppointmentItem app = item as AppointmentItem;
                        checklistitems.Add(new ChecklistItem(app.Subject, app, true));
                    }
                    else if (item is MeetingItem)
                    {
                        MeetingItem meeting = item as MeetingItem;
                        checklistitems.Add(new ChecklistItem(meeting.Subject, meeting, true));
                    }
                }
            }
            return checklistitems;
        }

        // Add the Email destination MetaData field and the filing BillingInformation marker to the item.
        public void WriteProperties(MailItem mailItem, IContentItem destination)
        {
            UserProperties props = mailItem.UserProperties;
            // The property is added as text and not added to folder fields; the id is stored as a
            // string so it matches the _destinations key.
            UserProperty prop = props.Add(DestinationId, OlUserPropertyType.olText, false, Type.Missing);
            prop.Value = destination.ID.ToString();

            Release(prop);
            prop = null;
            // Cached under the same string so ProcessItem can find the destination when the sent
            // copy arrives; the indexer overwrites any earlier entry with that id.
            _destinations[destination.ID.ToString()] = destination;

            mailItem.BillingInformation = FileToSharePoint;
            // Saving persists the user property and the BillingInformation marker on the item
            // before it is sent.
            mailItem.Save();
            Release(props);
        }

        /// <summary>
        /// Calls ReleaseComObject on a non-null object and, when asked, forces a collection and
        /// waits for finalizers. Any exception, such as passing an object that is not a COM object,
        /// is swallowed.
        /// </summary>
        internal void Release(object obj, bool DoGCCollectNow = false)
        {
            try
            {
                if (obj != null)
                {
                    Marshal.ReleaseComObject(obj);
                }

                // File sharing indicates error when sharing email from email client
                //NOTE: don't believe in GC -> GC might not release object until end of session
                if (DoGCCollectNow)
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Returns true only when the "mde" property exists and holds 0; a missing property gives
        /// false.
        /// </summary>
        public bool MDEPropertiesSet(MailItem mailItem)
        {
            bool mdeIsSet = false;

            UserProperties props = mailItem.UserProperties;
            UserProperty mdeProp = props["mde"];
            if (mdeProp != null)
            {
                if (mdeProp.Value == 0)
                {
                    mdeIsSet = true;
                }
            }

            Release(mdeProp);
            mdeProp = null;
            Release(props);

            return mdeIsSet;
        }

        public void WriteMDEProperties(MailItem mailItem, int value)
        {
            UserProperties props = mailItem.UserProperties;
            // The property is added as an integer and then set to 0, the value MDEPropertiesSet
            // treats as set.
            UserProperty prop = props.Add("mde", OlUserPropertyType.olInteger, false, 1);

            prop.Value = 0;
            Release(prop);
            prop = null;

            //don't save if it's already saved
            if (!mailItem.BillingInformation.Equals(FileToSharePoint))
            {
                mailItem.Save();
            }

            // Releases the UserProperties collection taken at the start of the method.
            Release(props);
        }

        #endregion
    }
}
