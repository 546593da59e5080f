/*
 * Typed, named attribute whose ID keys it inside a ContentAttributes collection.
 */
using System;

namespace Galsarel.General.Interfaces
{
    public interface IContentAttribute
    {
        Guid ID { get; }
        string Name { get; set; }
        Galsarel.General.Interfaces.Enums.AttributeTypes Type { get; }
    }
}
