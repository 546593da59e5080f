/*
 * Names a collection type for ChoiceTagNode items, adding nothing to ChoiceCollection beyond a
 * parameterless constructor.
 */
using System.Collections.Generic;
using Galsarel.General.Controls;

namespace Galsarel.General.Controls
{
    /// <summary>
    /// ChoiceTags object List
    /// </summary>
    public class ChoiceTagNodeCollection : ChoiceCollection<ChoiceTagNode>
    {
        public ChoiceTagNodeCollection()
            : base()
        {
        }
    }
}
