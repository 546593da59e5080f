/*
 * Prepares Outlook items for upload to a target with sync engine storage. Each item is written
 * into a temp folder for its batch, either in its native format or as a PDF with an added header
 * page. The file is then wrapped with PST metadata in a content item, and the whole batch is
 * handed to the sync engine. AddUpload drives all of this, using the helpers to name and save
 * files and to find the enclosing message of an attachment so that metadata comes from that
 * message. When the asynchronous add completes, a continuation records SharePoint metadata edits
 * if they are enabled, deletes the batch folder, refreshes the pending-files view and drops
 * one-time discovery nodes. The code shares state through the UploadManager, RecoveryManager,
 * HermesManager and ContentManager singletons, and it switches the process working directory while
 * saving.
 */
using Galsarel.Diagnostics.Client;
using Galsarel.General;
using Galsarel.General.Configuration;
using Galsarel.General.Content;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;
using Galsarel.General.Messenger;
using Galsarel.General.Resources;
using Galsarel.General.Utilities;
using Galsarel.Hermes;
using Galsarel.Hermes.Content;
using Galsarel.Hermes.Implementation;
using Galsarel.Metadata;
using Galsarel.Outlook.Content;
using Galsarel.Outlook.Interfaces;
using Galsarel.Outlook.Interfaces.Enums;
using Galsarel.Outlook.PST;
using Galsarel.Outlook.Upload;
using Galsarel.Outlook.Utilities;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.IO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;

namespace Galsarel.Outlook.Upload
{
    /// <summary>
    /// Holds no instance state besides two constants; AddUpload is the only public instance method,
    /// and the naming, saving and temp-folder helpers are static.
    /// </summary>
    public class UploadHelper
    {
        /// <summary>
        /// Character budget for a sanitized file name; GetFolderData trims every name to it, and
        /// the save methods shrink it further when the temp folder path runs long.
        /// </summary>
        public const int maxFilename = 120;
        /// <summary>
        /// Temp folder length above which the name budget drops by one per extra character, e.g. a
        /// 150-character folder leaves 120 - 10 = 110 for the name.
        /// </summary>
        public const int maxFolderpath = 140;

        public UploadHelper()
        {
        }

        /// <summary>
        /// Sets cancel only when the target lacks sync engine storage or preparation fails. An
        /// empty result just returns. mode picks PDF conversion and recovery handling; parentItems
        /// is searched for the message that holds an attachment.
        /// </summary>
        public void AddUpload(System.Collections.IEnumerable uploadItems, List<object> parentItems, IContentItem target, UploadModeType mode, bool taggedForSendAndFile, ref bool cancel)
        {
            // Nothing is saved for a target without sync engine storage; the caller is told to
            // cancel.
            if (!target.Contains(StorageTypes.SyncEngine))
            {
                cancel = true;
                return;
            }

            // A failed preparation also cancels before any temp file is written.
            if (!UploadManager.Instance.ForcePrepareForUpload(target))
            {
                cancel = true;
                return;
            }

            var sync = target[StorageTypes.SyncEngine] as SyncEngineItem;
            var sourceFolder = target[StorageTypes.PST] as IPSTFolder;
            var items = new UploadItems();
            // One GUID per call names both the batch and its temp folder, so the continuation can
            // remove every copy of this batch by deleting one directory.
            Guid batchId = Guid.NewGuid();
            LoggingManager.Instance.Debug("Creating new batch ID for upload: {0}", batchId.ToString());
            if (UploadManager.Instance.PendingUploads.Count > 0)
            {
                LoggingManager.Instance.Debug("Adding new uploads, current pending upload count is {0}", UploadManager.Instance.PendingUploads.Count);
            }
            // uploadItems is non-generic, so each element is an object whose Outlook type is
            // tested case by case below.
            foreach (object item in uploadItems)
            {
                string itemId;
                string filename;
                string sourceID;
                GetFolderData(item, out itemId, out filename, out sourceID);
                // An item missing an entry ID, a name or a parent ID is skipped; a name made only
                // of stripped characters, such as "???", sanitizes to "" and is skipped too.
                if (itemId != "" && filename != "" && sourceID != "")
                {
                    var uploadItem = new Hermes.Implementation.UploadItem { BatchID = batchId, Destination = target.Name };
                    uploadItem.BatchID = batchId;
                    bool wasSavedAsPdf = false;
                    // Only SendAndFile mode converts, and only mail, meeting and report items.
                    // filename goes by ref because saving may shorten it, switch it to .pdf or add
                    // a suffix, and the final name becomes the document name.
                    if ((mode == UploadModeType.SendAndFile) && CanSaveAsPdf(item))
                    {
                        uploadItem.FilePath = SaveToTempLocationAsPdf(item, batchId.ToString(), ref filename);
                        wasSavedAsPdf = true;
                    }
                    else
                    {
                        uploadItem.FilePath = SaveToTempLocation(item, batchId.ToString(), ref filename);
                    }
                    // An item whose copy could not be written (the error is logged) is not queued.
                    if (!File.Exists(uploadItem.FilePath))
                    {
                        continue;
                    }
                    PSTDocument document = new PSTDocument { StoreItemID = itemId, StoreParentID = sourceFolder.StoreItemID, Name = filename };
                    ContentItem contentItem = new ContentItem
                    {
                        Name = filename,
                        ParentID = target.ID,
                    };
                    // For an attachment, metadata comes first from the attachment itself when it
                    // is a .msg holding a mail, meeting or report item. Next comes a mail item in
                    // parentItems with a same-named attachment. If neither matches, the attachment
                    // object is used.
                    object parentItem = null;
                    if ((item is Microsoft.Office.Interop.Outlook.Attachment) &&
                        (IsMailItemOrMeetingItemOrReportItem(out parentItem, item as Microsoft.Office.Interop.Outlook.Attachment) == true ||
                         FindParentForAttachmentItem(out parentItem, item as Microsoft.Office.Interop.Outlook.Attachment, parentItems) == true))
                    {
                        document.GetMetadataDefaults(parentItem);
                    }
                    else
                    {
                        document.GetMetadataDefaults(item);
                    }
                    // A mail item with no sender loses its sender and sent-time defaults, so
                    // neither the metadata nor the PDF header shows them.
                    if (item is Microsoft.Office.Interop.Outlook.MailItem && (item as Microsoft.Office.Interop.Outlook.MailItem).Sender == null)
                    {
                        document.MetadataDefaults.Remove(new Galsarel.General.Utilities.Tag { Name = "From" });
                        document.MetadataDefaults.Remove(new Galsarel.General.Utilities.Tag { Name = "From-Type" });
                        document.MetadataDefaults.Remove(new Galsarel.General.Utilities.Tag { Name = "Sent" });
                        document.MetadataDefaults.Remove(new Galsarel.General.Utilities.Tag { Name = "Sent-UTC" });
                        document.MetadataDefaults.Remove(new Galsarel.General.Utilities.Tag { Name = "From" });
                        document.MetadataDefaults.Remove(new Galsarel.General.Utilities.Tag { Name = "From-Type" });
                    }
                    // The header page is built after those tags are pruned, so it reflects the
                    // final defaults.
                    if (wasSavedAsPdf)
                    {
                        UpdatePdfFromMetadata(uploadItem.FilePath, document.MetadataDefaults);
                    }
                    contentItem.Add(document);
                    uploadItem.Document = contentItem;
                    items.Add(uploadItem);
                    LoggingManager.Instance.Info("File '{0}' added for upload!", uploadItem.FilePath);

                    // In FileUpload mode the original moves to recovered items unless it is tagged
                    // for send-and-file, and the recovery ID is stored on both the upload item and
                    // its content item.
                    if (mode == UploadModeType.FileUpload)
                    {
                        if (taggedForSendAndFile == false)
                        {
                            string recoveryId = RecoveryManager.Instance.MoveToRecoveredItems(item, false);
                            uploadItem.RecoveryId = recoveryId;
                            uploadItem.Document.RecoveryId = recoveryId;
                        }
                    }
                    else
                    {
                        // A PST Message is not present so we can't rely on its ID.  Instead
                        // we use the Store-Entry-ID to identify the Document in the Sync Engine.
                        var mailItem = item as Microsoft.Office.Interop.Outlook.MailItem;

                        // In the other modes a mail item is tracked and tagged with the uploaded
                        // category once; one already carrying that category is left alone, and
                        // non-mail items get no recovery ID here.
                        bool isUploadedCategory = OutlookCategories.ContainsCategory(mailItem, OutlookCategories.UploadedCategory);
                        if (mailItem != null && isUploadedCategory == false)
                        {
                            string recoveryId = RecoveryManager.Instance.TrackCategorizedItem(item, itemId, true);
                            uploadItem.RecoveryId = recoveryId;
                            OutlookCategories.AddCategory(mailItem, OutlookCategories.UploadedCategory);
                        }
                    }
                }
            }

            // With nothing queued, no batch is registered and cancel stays as it was.
            if (items.Count == 0)
            {
                LoggingManager.Instance.Debug("No files to upload");
                return;
            }
            if (target.Contains(StorageTypes.SyncEngine))
            {
                // The batch is registered as pending before the asynchronous add starts.
                UploadManager.Instance.PendingUploads.Add(items);
                // This is the location of the temp files
                var tempFolderPath = items.Count > 0 ? Path.GetDirectoryName(items[0].FilePath) : "";
                sync.AddItemsWithResult(items, Metadata.MetadataEditor.EditMetadata).ContinueWith(tsk =>
                {
                    IList<SyncEngineItem.Either<SyncEngineItem.AddResult, SyncEngineItem.ItemAddError>> results = tsk.Result;
                    // Remote edits are recorded only when the SharePoint editor setting is on and
                    // editing isn't restricted, both defaulting to false; results that are add
                    // errors are passed over.
                    if (LocalSettings.Value<bool>("UseSharePointMetadataEditor", false) &&
                        !LocalSettings.Value<bool>("MetadataEditingRestricted", false))
                    {
                        int parentItemId = sync.StoreItem.Id;
                        foreach (var result in results)
                        {
                            result.DoEither<SyncEngineItem.AddResult, SyncEngineItem.ItemAddError>(item =>
                            {
                                AddPendingSharePointMetadataEdit(item, parentItemId);
                            }, _ =>
                            {
                                // Ignore add errors
                            });
                        }
                    }
                    try
                    {
                        // The recursive delete removes all temp copies of the batch; if it fails,
                        // the error is logged and the view refresh below still runs.
                        Directory.Delete(tempFolderPath, true);
                    }
                    catch (Exception exc)
                    {
                        LoggingManager.Instance.Error(DebugTags.IO, "AddUpload threw an exception when deleting temp folder {0}.  Exception: {1}", tempFolderPath, exc.Message);
                    }

                    // Refreshes the target's pending-files list, then removes a one-time discovery
                    // target from the content manager once its batch is handed off.
                    ViewMessenger.BroadcastAndWait(ViewMessage.LoadFileUploadPendingFiles, target, ViewTarget.PSTListView);
                    if (target.Contains(StorageTypes.PST) && (target[StorageTypes.PST] as PSTFolder).IsOneTimeDiscoveryNode == true)
                    {
                        ContentManager.Instance.Remove(target.ID);
                    }
                });
            }
            else
            {
                LoggingManager.Instance.Info("Failed to Upload Files. Batch ID: {0}", batchId);
                cancel = true;
            }
        }

        /// <summary>
        /// Queues a remote metadata edit keyed by the sync item's ID and the uploaded document's
        /// name, which is the final temp file name.
        /// </summary>
        private void AddPendingSharePointMetadataEdit(SyncEngineItem.AddResult result, int syncItemParentId)
        {
            var uploadItem = result.uploadItem;
            var pendingEdit = new Direct.Hermes.ItemPendingRemoteEdit(syncItemParentId, uploadItem.Document.Name);
            HermesManager.Instance.ItemsPendingRemoteMetadataEdit.Add(pendingEdit);
        }

        /// <summary>
        /// The name is sanitized against the 120-character budget here, before any temp path is
        /// known; the save methods may shorten it again.
        /// </summary>
        private void GetFolderData(object item, out string entryID, out string fileName, out string sourceID)
        {
            OutlookItemUtility.GetEntryID(item, out entryID);
            OutlookItemUtility.GetFileName(item, out fileName);
            fileName = GetValidFileName(fileName, UploadHelper.maxFilename);
            OutlookItemUtility.GetParentID(item, out sourceID);
        }

        /// <summary>
        /// Opens only an attachment whose name ends in .msg in any case. It is saved to a fresh
        /// temp file and loaded as a template, then cast to mail, meeting or report item in that
        /// order. An exception while loading gives false.
        /// </summary>
        private bool IsMailItemOrMeetingItemOrReportItem(out object outlookItem, Microsoft.Office.Interop.Outlook.Attachment attachment)
        {
            outlookItem = null;
            if (attachment.FileName.EndsWith(".msg", StringComparison.InvariantCultureIgnoreCase) == false)
            {
                return false;
            }
            string tempFilename = Path.GetTempFileName();
            attachment.SaveAsFile(tempFilename);
            try
            {
                object templateItem = HostAddIn.Application.CreateItemFromTemplate(tempFilename);
                outlookItem = templateItem as Microsoft.Office.Interop.Outlook.MailItem;
                if (outlookItem == null)
                {
                    outlookItem = templateItem as Microsoft.Office.Interop.Outlook.MeetingItem;
                }
                if (outlookItem == null)
                {
                    outlookItem = templateItem as Microsoft.Office.Interop.Outlook.ReportItem;
                }
                File.Delete(tempFilename);
            }
            catch (Exception)
            {
                return false;
            }
            // This returns false when the .msg held none of the three item types, leaving
            // outlookItem null for the caller.
            return outlookItem != null;
        }

        /// <summary>
        /// Picks the first mail item in parentItems that holds an attachment with exactly this
        /// name. A null or empty list, an unreadable or empty name, or an exception gives false
        /// with outlookItem null, and non-mail parents are passed over.
        /// </summary>
        private bool FindParentForAttachmentItem(out object outlookItem, Microsoft.Office.Interop.Outlook.Attachment attachment, List<object> parentItems)
        {
            outlookItem = null;
            if (parentItems == null || parentItems.Count == 0)
            {
                return false;
            }
            try
            {
                string attachmentName = string.Empty;
                if (OutlookItemUtility.GetName(attachment, out attachmentName) == true &&
                    attachmentName != string.Empty)
                {
                    foreach (var parent in parentItems)
                    {
                        if (parent is Microsoft.Office.Interop.Outlook.MailItem &&
                            HasNamedAttachment(parent as Microsoft.Office.Interop.Outlook.MailItem, attachmentName) == true)
                        {
                            outlookItem = parent;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return outlookItem != null;
        }

        /// <summary>
        /// Names are compared with ==, so the match is ordinal and case-sensitive, and only
        /// attachments that AttachmentHelper judges to be paper-clip attachments against the HTML
        /// body count.
        /// </summary>
        private static bool HasNamedAttachment(Microsoft.Office.Interop.Outlook.MailItem mailItem, string attachmentName)
        {
            bool found = false;
            System.Collections.Generic.IEnumerable<Microsoft.Office.Interop.Outlook.Attachment> attachments = null;
            if (OutlookItemUtility.GetAttachments(mailItem, out attachments))
            {
                foreach (var attachment in attachments)
                {
                    string name = string.Empty;
                    if (AttachmentHelper.IsPaperClipAttachment(attachment, mailItem.HTMLBody) == true &&
                        OutlookItemUtility.GetName(attachment, out name) == true &&
                        name != string.Empty &&
                        name == attachmentName)
                    {
                        found = true;
                        break;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Strips forbidden characters, collapses dot runs and, if the name is still too long,
        /// trims the stem but keeps the extension. The stem must be at least as long as the excess,
        /// or Substring throws ArgumentOutOfRangeException.
        /// </summary>
        internal static string GetValidFileName(string fileName, int maxFileNameLength)
        {
            //Remove any ([\]{}~#&%*<>:\"/?*) characters from the file name 
            fileName = Regex.Replace(fileName, @"[[\]{}~#&%*<>:\""/|?*]*", "");

            //remove multiple dots from file name
            fileName = Regex.Replace(fileName, @"\.[.]+", ".");

            //Updates the file name
            string pattern = @"(\.(\w)+)$";
            // The extension is a final dot plus word characters such as ".msg"; for "notes" or
            // "a.b-c" nothing matches, m.Length is 0 and the trim cuts from the whole name.
            Match m = Regex.Match(fileName, pattern);

            // Example with a limit of 10: "abcdefghijk.pdf" has 15 characters, so 5 go from the
            // stem, giving "abcdef" + ".pdf" = "abcdef.pdf"; appending m adds its matched text.
            if (fileName.Length > maxFileNameLength)
            {
                int charDeletionCount = fileName.Length - maxFileNameLength;
                string fileNameWithoutExtension = fileName.Substring(0, fileName.Length - m.Length);
                fileName = fileNameWithoutExtension.Substring(0, fileNameWithoutExtension.Length - charDeletionCount) + m;
            }
            return fileName;
        }

        /// <summary>
        /// Writes the item into the batch folder and returns the full path; fileName receives the
        /// final shortened and de-duplicated name.
        /// </summary>
        private static string SaveToTempLocation(object item, string folderName, ref string fileName)
        {
            var tempFolderPath = CreateTempLocation(folderName);

            //Check folder path length if it is greater than 140 charecter  apply changes in filename 
            if (tempFolderPath.Length > UploadHelper.maxFolderpath)
            {
                //Fetch difference count between max path length(140) and folder path length 
                int charSubtractCount = tempFolderPath.Length - UploadHelper.maxFolderpath;
                //Get updated fileName based on difference count
                fileName = GetValidFileName(fileName, UploadHelper.maxFilename - charSubtractCount);
            }

            // Each collision builds the next candidate from the previous candidate rather than
            // from the first name, so suffixes can stack on repeated clashes.
            string validSuggestedFilename = fileName;
            while (File.Exists(Path.Combine(tempFolderPath, validSuggestedFilename)))
            {
                validSuggestedFilename = MakeNextUniqueNameCandidate(validSuggestedFilename);
            }

            fileName = validSuggestedFilename;

            // The working directory is process-wide; SaveAs gets only the bare name while the
            // batch folder is current, and finally always restores the old directory.
            var currentFolder = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(tempFolderPath);
            try
            {
                // A document item is saved through its attachments, each written under the one
                // chosen name.
                if (item is Microsoft.Office.Interop.Outlook.DocumentItem)
                {
                    System.Collections.Generic.IEnumerable<Microsoft.Office.Interop.Outlook.Attachment> attachmentsList = null;
                    if (OutlookItemUtility.GetAttachments(item, out attachmentsList) == true)
                    {
                        foreach (var attachment in attachmentsList)
                        {
                            OutlookItemUtility.SaveAs(attachment, validSuggestedFilename);
                        }
                    }
                }
                else
                {
                    OutlookItemUtility.SaveAs(item, validSuggestedFilename);
                }

            }
            catch (SystemException ex)
            {
                LoggingManager.Instance.Error("Error creating temporary file '{0}': {1}", validSuggestedFilename, ex.ToString());
            }
            finally
            {
                Directory.SetCurrentDirectory(currentFolder);
            }
            // The path is returned even when the save failed and was only logged, so the file
            // may not exist; AddUpload then skips the item.
            return Path.Combine(tempFolderPath, validSuggestedFilename);
        }

        /// <summary>
        /// These three types are exactly the ones SaveToTempLocationAsPdf can export through an
        /// inspector's Word editor.
        /// </summary>
        public static bool CanSaveAsPdf(object item)
        {
            return item is Microsoft.Office.Interop.Outlook.MailItem ||
                   item is Microsoft.Office.Interop.Outlook.MeetingItem ||
                   item is Microsoft.Office.Interop.Outlook.ReportItem;
        }

        /// <summary>
        /// The extension becomes .pdf before shortening, so ".pdf" counts toward the budget and
        /// survives the trim; "Minutes.msg" becomes "Minutes.pdf".
        /// </summary>
        private static string SaveToTempLocationAsPdf(object item, string folderName, ref string fileName)
        {
            var tempFolderPath = CreateTempLocation(folderName);
            fileName = FileNameHelper.GetNameWithoutExtension(fileName) + ".pdf";

            //Check folder path length if it is greater than 140 charecter  apply changes in filename 
            if (tempFolderPath.Length > UploadHelper.maxFolderpath)
            {
                //Fetch difference count between max path length(140) and folder path length 
                int charSubtractCount = tempFolderPath.Length - UploadHelper.maxFolderpath;
                //Get updated fileName based on difference count
                fileName = GetValidFileName(fileName, UploadHelper.maxFilename - charSubtractCount);
            }

            string validSuggestedFilename = fileName;
            while (File.Exists(Path.Combine(tempFolderPath, validSuggestedFilename)))
            {
                validSuggestedFilename = MakeNextUniqueNameCandidate(validSuggestedFilename);
            }

            var outputFilePath = Path.Combine(tempFolderPath, validSuggestedFilename);

            fileName = validSuggestedFilename;

            var currentFolder = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(tempFolderPath);
            try
            {
                // The item's inspector exposes its body as a Word document, which Word exports to
                // the full output path as PDF.
                Microsoft.Office.Interop.Word.Document doc = null;
                if (item is Microsoft.Office.Interop.Outlook.MailItem)
                {
                    doc = (item as Microsoft.Office.Interop.Outlook.MailItem).GetInspector.WordEditor;
                }
                else if (item is Microsoft.Office.Interop.Outlook.MeetingItem)
                {
                    doc = (item as Microsoft.Office.Interop.Outlook.MeetingItem).GetInspector.WordEditor;
                }
                else if (item is Microsoft.Office.Interop.Outlook.ReportItem)
                {
                    doc = (item as Microsoft.Office.Interop.Outlook.ReportItem).GetInspector.WordEditor;
                }
                if (doc != null)
                {
                    doc.SaveAs(outputFilePath, Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatPDF);
                }
                else
                {
                    LoggingManager.Instance.Error("Error creating temporary PDF file '{0}': unsupported input type", validSuggestedFilename);
                }
            }
            catch (SystemException ex)
            {
                LoggingManager.Instance.Error("Error creating temporary PDF file '{0}': {1}", validSuggestedFilename, ex.ToString());
            }
            finally
            {
                Directory.SetCurrentDirectory(currentFolder);
            }
            // As with the plain save, the PDF path is returned even if the Word export was skipped
            // or threw, and AddUpload skips the item.
            return outputFilePath;
        }

        /// <summary>
        /// Inserts a header page before the first page, as wide as the original first page, with
        /// bold-labelled From, Sent, To, Cc and Subject lines, and saves over the same file.
        /// Failures deriving from SystemException are logged.
        /// </summary>
        private static void UpdatePdfFromMetadata(string filePath, ITagCollection metadataDefaults)
        {
            try
            {
                PdfDocument document = PdfReader.Open(filePath, PdfDocumentOpenMode.Modify);
                var width = document.Pages[0].Width;
                PdfPage page = document.InsertPage(0);
                page.Width = width;
                // The header page starts at 140 pt, which holds up to five lines
                // (baseHeaderLines). Each extra line adds 10 pt (lineHeight, also used as the
                // font size). Example: 7 lines give 140 + 2 × 10 = 160 pt.
                page.Height = XUnit.FromPoint(140);
                int baseHeaderLines = 5;
                int lineHeight = 10;
                XGraphics gfx = XGraphics.FromPdfPage(page);
                gfx.MUH = PdfFontEncoding.Unicode;
                MigraDocCore.DocumentObjectModel.Document docMigra = new MigraDocCore.DocumentObjectModel.Document();
                // Add a paragraph to the headerSection
                MigraDocCore.DocumentObjectModel.Paragraph paragraph = docMigra.AddSection().AddParagraph();
                paragraph.Format.Alignment = MigraDocCore.DocumentObjectModel.ParagraphAlignment.Left;
                paragraph.Format.Font.Name = "Arial";
                paragraph.Format.Font.Size = lineHeight;
                paragraph.Format.Font.Color = MigraDocCore.DocumentObjectModel.Colors.Black;
                // The labelled lines appear in this fixed order, and any tag missing from the
                // defaults adds no line.
                int lines = AddLabelledMigraTextFromMetadata(paragraph, metadataDefaults, "From", Galsarel.General.Resources.Strings.PDF_EmailHeader_From);
                lines += AddLabelledMigraTextFromMetadata(paragraph, metadataDefaults, "Sent", Galsarel.General.Resources.Strings.PDF_EmailHeader_Sent);
                lines += AddLabelledMigraTextFromMetadata(paragraph, metadataDefaults, "To", Galsarel.General.Resources.Strings.PDF_EmailHeader_To);
                lines += AddLabelledMigraTextFromMetadata(paragraph, metadataDefaults, "Cc", Galsarel.General.Resources.Strings.PDF_EmailHeader_Cc);
                lines += AddLabelledMigraTextFromMetadata(paragraph, metadataDefaults, "Subject", Galsarel.General.Resources.Strings.PDF_EmailHeader_Subject);
                if (lines > baseHeaderLines)
                {
                    page.Height += (lines - baseHeaderLines) * lineHeight;
                }

                MigraDocCore.Rendering.DocumentRenderer renderer = new MigraDocCore.Rendering.DocumentRenderer(docMigra);
                renderer.PrepareDocument();
                // Text starts 50 pt from the left and 15 pt from the top, with a 50 pt margin each
                // side; a 612 pt-wide page gives 512 pt of text width.
                renderer.RenderObject(gfx, 50, 15, page.Width - 100, paragraph);

                document.Save(filePath);
            }
            catch (SystemException ex)
            {
                LoggingManager.Instance.Error("Error adding header information to temporary PDF file '{0}': {1}", filePath, ex.ToString());
            }
        }

        /// <summary>
        /// Appends "label value" and a line break, and returns an estimated line count of 1 plus
        /// one per 100 characters: a 250-character value counts as 1 + 2 = 3. A missing tag adds
        /// nothing and returns 0, and non-string data prints empty and counts 1.
        /// </summary>
        private static int AddLabelledMigraTextFromMetadata(MigraDocCore.DocumentObjectModel.Paragraph para, ITagCollection metadataDefaults, string tagName, string label)
        {
            int lines = 0;
            if (metadataDefaults.Contains(tagName))
            {
                string data = metadataDefaults[tagName].Data as string;
                para.AddFormattedText(label, MigraDocCore.DocumentObjectModel.TextFormat.Bold);
                para.AddText(" ");
                para.AddText(data ?? string.Empty);
                para.AddLineBreak();
                lines = 1;
                if (data != null)
                {
                    lines += data.Length / 100; // Roughly 100 char per line, so add that number of lines in the document.
                }
            }
            return lines;
        }

        /// <summary>
        /// Builds a path of the form &lt;temp&gt;\UploadTempFiles\&lt;name&gt;; an existing folder
        /// is reused, so calls with the same name share one folder.
        /// </summary>
        public static string CreateTempLocation(string directoryName)
        {
            var tempFolderPath = Path.Combine(Path.GetTempPath(), "UploadTempFiles", directoryName);
            if (!Directory.Exists(tempFolderPath))
            {
                Directory.CreateDirectory(tempFolderPath);
            }
            return tempFolderPath;
        }

        /// <summary>
        /// Appends "-N" before the extension, with N starting at 2 and rising until the candidate
        /// sorts after the original under current-culture, case-insensitive comparison;
        /// "report.pdf" gives "report-2.pdf". A leading dot is not taken as an extension, so ".msg"
        /// gives ".msg-2".
        /// </summary>
        public static string MakeNextUniqueNameCandidate(string fileName)
        {
            int lastDot = fileName.LastIndexOf('.');
            string extension = lastDot > 0 ? fileName.Substring(lastDot) : string.Empty;
            string baseName = fileName.Substring(0, fileName.Length - extension.Length);
            int deDupCounter = 2;
            string deDupName = String.Format("{0}-{1}{2}", baseName, deDupCounter, extension);
            while (string.Compare(deDupName, baseName + extension, StringComparison.CurrentCultureIgnoreCase) <= 0)
            {
                ++deDupCounter;
                deDupName = String.Format("{0}-{1}{2}", baseName, deDupCounter, extension);
            }
            return deDupName;
        }
    }
}
