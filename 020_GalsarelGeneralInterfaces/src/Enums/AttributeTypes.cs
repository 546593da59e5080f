namespace Galsarel.General.Interfaces.Enums
{
    /// <summary>
    /// Kinds of attribute used for lookups in ContentAttributes.
    /// </summary>
    public enum AttributeTypes
    {
        Account,
        Stream,
        Root,
        Login,
        Provider,
        SystemFolder,
        Link,
    }
}
