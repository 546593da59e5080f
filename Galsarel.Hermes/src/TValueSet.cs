using System;
using System.Collections.Generic;
using ZenvoLin;
using Galsarel.General.Controls;

namespace Galsarel.Hermes
{
    /// <summary>
    /// The values a choice field offers, keyed by value id, each a node whose Content is its
    /// TSetValue, and the nodes currently selected.
    /// </summary>
    public class TValueSet : IDisposable
    {
        public TValueSet() { }

        public TValueSet(IValueSet v)
        {
            Field = v;
            if (v == null)
                return;
            foreach (ISetValue sv in v.getTopLevelValues())
            {
                var value = new TSetValue() { Id = sv.getId(), Value = sv.getId().ToString() };
                Choices[value.Id] = new ChoiceNode(value.Value, true, value);
            }
        }

        public IValueSet Field { get; set; }
        public Dictionary<int, ChoiceNode> Choices { get; } = new Dictionary<int, ChoiceNode>();
        public ChoiceNodeList Value { get; } = new ChoiceNodeList();

        public void Dispose()
        {
            Value.Clear(true);
            Choices.Clear();
        }
    }
}
