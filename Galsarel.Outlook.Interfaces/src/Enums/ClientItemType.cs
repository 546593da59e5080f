/*
 * Names item kinds; Unknown, value zero, is the default value.
 */
namespace Galsarel.Outlook.Interfaces.Enums
{
    public enum ClientItemType { Unknown, Site, Web, List, Folder, File, Email, Parameter, DocumentLibrary }
}
