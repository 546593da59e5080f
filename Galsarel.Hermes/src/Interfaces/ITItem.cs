using System.Collections.Generic;

namespace Galsarel.Hermes.Interfaces
{
    /// <summary>An item of a content tree, wrapped from the engine or made locally.</summary>
    public interface ITItem
    {
        int Id { get; set; }
        string DisplayName { get; set; }
        TMetaLink Icon { get; set; }
        List<ITItem> Children { get; set; }
        bool CanHaveChildren { get; }
    }
}
