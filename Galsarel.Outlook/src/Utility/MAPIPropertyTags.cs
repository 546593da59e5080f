namespace Galsarel.Outlook.Utility
{
    /// <summary>
    /// MAPI property tags as the schema names that PropertyAccessor takes.
    /// </summary>
    public static class MAPIPropertyTags
    {
        public static string PropertyTag(ulong tag)
        {
            return string.Format("http://schemas.microsoft.com/mapi/proptag/0x{0:X8}", tag);
        }
    }
}
