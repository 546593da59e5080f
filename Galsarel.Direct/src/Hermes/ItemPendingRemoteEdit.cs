/*
 * Tracks a local name and remote list ids for an item awaiting a remote edit. ActualName's setter
 * is the one place that derives the base name, extension and encoded name, so all three stay in
 * step. NameWithoutExtn's setter goes through it and keeps the stored extension. RemoteID starts
 * at -1 until assigned, and EditorUrl builds an edit-form URL from RemoteListUrl and RemoteID.
 */
using Galsarel.General.Utilities;

namespace Galsarel.Direct.Hermes
{
    public class ItemPendingRemoteEdit
    {
        private string _actualName;
        private string _fileExtn;
        private string _nameWithoutExtn;

        public ItemPendingRemoteEdit(int remoteParentId, string name)
        {
            RemoteID = -1;
            RemoteParentID = remoteParentId;
            ActualName = name;
        }

        public string ActualName
        {
            get { return _actualName; }
            set
            {
                _actualName = value;
                _nameWithoutExtn = FileNameHelper.GetNameWithoutExtension(_actualName);
                _fileExtn = FileNameHelper.GetFileExtension(_actualName);
                // Only spaces and apostrophes are encoded, e.g. My File's.docx becomes
                // My%20File%27s.docx.
                EncodedName = _actualName.Replace(" ", "%20").Replace("'", "%27");
            }
        }

        public string EncodedName { get; private set; }

        public string NameWithoutExtn
        {
            get { return _nameWithoutExtn; }
            set
            {
                ActualName = value + _fileExtn;
            }
        }

        public string RemoteUrl { get; set; }

        public int RemoteID { get; set; }

        public int RemoteParentID { get; private set; }

        public bool HasRemoteID
        {
            get { return RemoteID > 0; }
        }
        
        public string RemoteListUrl { get; set; }

        public string EditorUrl 
        {
            get
            {
                return string.Format("{0}/Forms/EditForm.aspx?ID={1}&Source={0}/Forms/AllItems.aspx", RemoteListUrl, RemoteID);
            }
        }
    }
}
