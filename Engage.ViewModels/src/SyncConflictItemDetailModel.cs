/*
 * Builds a detail view of one sync conflict by reading metadata for the original item and the
 * conflicting item side by side. Each getter asks the behavior consultant whether the item
 * supports a capability: either a shareable URI, user modification stats, date modification stats
 * or file stats. The consultant returns a pair whose first value is the support flag and whose
 * second is the capability object. When either check fails, a fallback is returned instead: an
 * empty string, a default DateTime or -1. Nothing is cached, so every property read queries the
 * consultant again.
 */
using System;

namespace Engage.ViewModels
{
   /// <summary>
   /// Carries a caption and an info string as two settable properties.
   /// </summary>
   public class ToastRequestEventArgs
    {
       public string Caption { get; set; }

       public string Info { get; set; }

       
    }
   public class SyncConflictItemDetailModel : SyncConflictItemModel
    {
       /// <summary>
       /// Every getter dereferences this consultant, so it must be non-null before any property is
       /// read.
       /// </summary>
       private readonly ZenvoLin.IBehaviorConsultant m_behaviorConsultant;

       public string FullPath
       {
           get
           {
               var output = m_behaviorConsultant.supportsCanBeSharedAsURI(m_original);
               // Both checks are needed, because a supported capability can still come back with a
               // null object.
               if (!output.first || output.second == null)
                   return string.Empty;

               return output.second.getCurrentShareableUri().getUrl().std_str();
           }
       }

       public DateTime OriginalItemCreatedDate
       {
           get { return GetItemCreatedDate(m_original); }
       }

       public DateTime ConflictItemCreatedDate
       {
           get { return GetItemCreatedDate(m_conflict); }
       }

       public DateTime OriginalItemModifiedDate
       {
           get { return GetItemModifiedDate(m_original); }
       }

       public DateTime ConflictItemModifiedDate
       {
           get { return GetItemModifiedDate(m_conflict); }
       }

       public string OriginalItemCreatedUser
       {
           get { return GetItemCreatedUser(m_original); }
       }

       public string ConflictItemCreatedUser
       {
           get { return GetItemCreatedUser(m_conflict); }
       }

       public string OriginalItemLastModifiedUser
       {
           get { return GetItemModifiedUser(m_original); }
       }

       public string ConflictItemLastModifiedUser
       {
           get { return GetItemModifiedUser(m_conflict); }
       }

       public int OriginalItemFileSize
       {
           get { return GetItemFileSize(m_original); }
       }

       public int ConflictItemFileSize
       {
           get { return GetItemFileSize(m_conflict); }
       }

       /// <summary>
       /// The original and conflict items go to the base constructor, and the getters below read
       /// them back as m_original and m_conflict.
       /// </summary>
       public SyncConflictItemDetailModel(ZenvoLin.IBehaviorConsultant behavior, ZenvoLin.IItem original,
                                          ZenvoLin.IItem conflict)
           : base(original, conflict)
       {
           m_behaviorConsultant = behavior;
       }

       /// <summary>
       /// Gives the creator's display name, or empty when user stats are unavailable;
       /// GetItemModifiedUser applies the same check.
       /// </summary>
       private string GetItemCreatedUser(ZenvoLin.IItem item)
       {
           var modificationStats = m_behaviorConsultant.supportsCanHaveUserModificationStats(item);
           if (!modificationStats.first || modificationStats.second == null)
               return string.Empty;

           return modificationStats.second.getCreatedByUser().getDisplayName().std_str();
       }

       private string GetItemModifiedUser(ZenvoLin.IItem item)
       {
           var modificationStats = m_behaviorConsultant.supportsCanHaveUserModificationStats(item);
           if (!modificationStats.first || modificationStats.second == null)
               return string.Empty;

           return modificationStats.second.getLastModifiedByUser().getDisplayName().std_str();
       }

       private DateTime GetItemCreatedDate(ZenvoLin.IItem item)
       {
           var modificationStats = m_behaviorConsultant.supportsCanHaveModificationStats(item);
           // An unsupported item yields default(DateTime), which is 0001-01-01 00:00.
           if (!modificationStats.first || modificationStats.second == null)
               return new DateTime();

           return Utils.MarshalDateTime(modificationStats.second.getCreationDate());
       }

       private DateTime GetItemModifiedDate(ZenvoLin.IItem item)
       {
           var modificationStats = m_behaviorConsultant.supportsCanHaveModificationStats(item);
           if (!modificationStats.first || modificationStats.second == null)
               return new DateTime();

           return Utils.MarshalDateTime(modificationStats.second.getLastModificationDate());
       }

       private int GetItemFileSize(ZenvoLin.IItem item)
       {
           var fileStats = m_behaviorConsultant.supportsCanHaveFileStats(item);
           // A -1 result separates "no file stats" from a genuine zero-byte file, which returns 0.
           if (!fileStats.first || fileStats.second == null)
               return -1;

           return fileStats.second.getFileSize();
       }
    }
}
