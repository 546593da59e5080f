/*
 * Pairs a MAPI folder with an Items collection in two public fields, with no logic of its own.
 */
using Microsoft.Office.Interop.Outlook;

namespace Galsarel.Outlook.SendPlusFile
{
    class MapiCollectionInfo
    {
        public MAPIFolder Folder;
        public Items Collection;
    }
}
