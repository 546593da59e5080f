/*
 * Names connector kinds; Unknown is zero, the default field value.
 */
namespace Galsarel.Outlook.Interfaces.Enums
{
    public enum ConnectorType { Unknown, Sp2010, Spws, Outlook, Offline }
}
