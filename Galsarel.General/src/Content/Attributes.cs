using System;
using Galsarel.General.Interfaces;
using Galsarel.General.Interfaces.Enums;

namespace Galsarel.General.Content.Attributes
{
    /// <summary>
    /// An attribute of a content item: its own ID (the key in ContentAttributes), a name, and the
    /// sync-engine id of the object it stands for.
    /// </summary>
    public abstract class ContentAttribute : IContentAttribute
    {
        private Guid m_ID = Guid.NewGuid();

        public Guid ID { get { return m_ID; } }

        public string Name { get; set; }

        public abstract AttributeTypes Type { get; }

        public int SyncEngineID { get; set; }
    }

    /// <summary>
    /// Marks an item as a link: LinkID is the registered item it points at, LocationID the engine
    /// location that holds it, ParentID the stream it sits under.
    /// </summary>
    public class LinkAttribute : ContentAttribute
    {
        public override AttributeTypes Type { get { return AttributeTypes.Link; } }

        public Guid LinkID { get; set; }

        public int LocationID { get; set; }

        public Guid ParentID { get; set; }
    }

    /// <summary>
    /// Marks an item as a stream; InternalID is the stream's store id, IsLocal whether it lives on this machine.
    /// </summary>
    public class StreamAttribute : ContentAttribute
    {
        public override AttributeTypes Type { get { return AttributeTypes.Stream; } }

        public int InternalID { get; set; }

        public bool IsLocal { get; set; }
    }

    /// <summary>
    /// Marks the root of a connection; ContentManager.FindRoot stops at it.
    /// </summary>
    public class ConnectionAttribute : ContentAttribute
    {
        public override AttributeTypes Type { get { return AttributeTypes.Root; } }
    }

    public class AccountAttribute : ContentAttribute
    {
        public override AttributeTypes Type { get { return AttributeTypes.Account; } }

        /// <summary>The content items of the account's root sites.</summary>
        public System.Collections.Generic.List<Guid> AssociatedRoots { get; } = new System.Collections.Generic.List<Guid>();
    }

    /// <summary>Marks a root site of an account: Account is the account's content item.</summary>
    public class RootAttribute : ContentAttribute
    {
        public override AttributeTypes Type { get { return AttributeTypes.Root; } }

        public Guid Account { get; set; }
    }

    public class ProviderAttribute : ContentAttribute
    {
        public override AttributeTypes Type { get { return AttributeTypes.Provider; } }
    }

    public class SystemFolderAttribute : ContentAttribute
    {
        public override AttributeTypes Type { get { return AttributeTypes.SystemFolder; } }
    }
}
