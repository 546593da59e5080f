/*
 * Extension methods that read optional item metadata through a behavior consultant. Each method
 * asks the consultant about one capability and gets back a pair: the first member is a support
 * flag and the second is the capability object. The item is read only when the flag is true and
 * the object is non-null. An unsupported item returns a fallback value instead of throwing: -1 for
 * numbers, an empty string for text, default(DateTime) for dates and null for the origin.
 */
using System;

namespace ZenvoLin.Client.Extensions
{
    public static class IBehaviorConsultantExtensions
    {
        public static int GetTempId(this IBehaviorConsultant consultant, IItem item)
        {
            // -1 marks an item with no temp id, so callers must not treat it as a real id.
            var tempId = -1;
            var tempIdConsultant = consultant.supportsHaveTempId(item);
            if (tempIdConsultant.first && tempIdConsultant.second != null)
                tempId = tempIdConsultant.second.getTempId();
            return tempId;
        }

        public static IItem GetItemOrigin(this IBehaviorConsultant consultant, IItem item)
        {
            IItem origin = null;
            var originConsultant = consultant.supportsHaveOrigin(item);
            if (originConsultant.first && originConsultant.second != null)
                origin = originConsultant.second.getOrigin();
            return origin;
        }

        public static string GetItemCreatedUser(this IBehaviorConsultant behaviorConsultant, IItem item)
        {
            var res = behaviorConsultant.supportsCanHaveUserModificationStats(item);
            if (res.first && res.second != null)
            {
                return res.second.getCreatedByUser().getDisplayName().std_str();
            }

            return string.Empty;
        }

        public static DateTime GetItemCreatedDate(this IBehaviorConsultant behaviorConsultant, IItem item)
        {
            var res = behaviorConsultant.supportsCanHaveModificationStats(item);
            if (res.first && res.second != null)
            {
                return res.second.getCreationDate().ToDateTime();
            }

            // default(DateTime) is DateTime.MinValue, so callers should read it as "unknown"
            // rather than as an actual creation date.
            return default(DateTime);
        }

        public static string GetItemModifiedUser(this IBehaviorConsultant behaviorConsultant, IItem item)
        {
            var res = behaviorConsultant.supportsCanHaveUserModificationStats(item);
            if (res.first && res.second != null)
            {
                return res.second.getLastModifiedByUser().getDisplayName().std_str();
            }

            return string.Empty;
        }

        public static DateTime GetItemModifiedDate(this IBehaviorConsultant behaviorConsultant, IItem item)
        {
            var res = behaviorConsultant.supportsCanHaveModificationStats(item);
            if (res.first && res.second != null)
            {
                return res.second.getLastModificationDate().ToDateTime();
            }

            return default(DateTime);
        }

        public static int GetItemFileSize(this IBehaviorConsultant behaviorConsultant, IItem item)
        {
            var res = behaviorConsultant.supportsCanHaveFileStats(item);
            if (res.first && res.second != null)
                return res.second.getFileSize();

            // -1 lets callers tell an unsupported item apart from a real zero-byte file.
            return -1;
        }

        public static string GetItemExtension(this IBehaviorConsultant consultant, IItem item)
        {
            var testForFileStats = consultant.supportsCanHaveFileStats(item);
            if (!testForFileStats.first || testForFileStats.second == null)
                return string.Empty;

            // Normalises the extension for comparison: ".pdf" becomes "PDF". Replace strips every
            // dot, not just a leading one, so "tar.gz" becomes "TARGZ".
            return testForFileStats.second.getFileExtension().std_str().ToUpper().Replace(".", string.Empty);
        }

        public static string GetItemFullPath(this IBehaviorConsultant behaviorConsultant, IItem item)
        {
            var res = behaviorConsultant.supportsCanBeSharedAsURI(item);
            // The "full path" is the item's current shareable URI text, not a file-system path.
            if (res.first && res.second != null)
                return res.second.getCurrentShareableUri().getUrl().std_str();
            return string.Empty;
        }
    }
}
