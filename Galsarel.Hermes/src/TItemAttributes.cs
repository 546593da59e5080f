using ZenvoLin;

namespace Galsarel.Hermes
{
    /// <summary>The attributes of an engine item, as the engine's property map.</summary>
    public class TItemAttributes
    {
        private readonly IItem m_item;

        public TItemAttributes(IItem item)
        {
            m_item = item;
        }

        public IItemPropertyMap ToAssoVec()
        {
            return m_item == null ? null : m_item.getProperties();
        }
    }
}
