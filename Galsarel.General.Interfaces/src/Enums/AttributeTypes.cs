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

        // Other names of the types above: the attribute classes carry the first name.
        LinkAttribute = Link,
        StreamAttribute = Stream,
        System = Stream,
        ConnectionAttribute = Root,
        SPSite = Root,
        BackstageFolder = SystemFolder,
        Special = SystemFolder,
    }
}
