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
        ISILRoot,
        Filter,
        Deleted,
        Key,
        Local,
        Private,
        ParentStandin,

        LinkAttribute = Link,
        StreamAttribute = Stream,
        System = Stream,
        ConnectionAttribute = Root,
        SPSite = Root,
        BackstageFolder = SystemFolder,
        Special = SystemFolder,
    }
}
