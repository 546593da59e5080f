using System;
using Galsarel.General.Interfaces;
using ZenvoLin;

namespace Galsarel.Hermes.ConcreteFieldVisitors
{
    public class URLProtocolPrefixVisitor : IAuthFieldVisitor
    {
        public override void visitStringField(IStringField field)
        {
            string value = field.getValue().std_str();
            if (!value.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !value.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                value = "http://" + value;
            }
            // Written back even when unchanged, so every visited field is reset.
            field.getRWField().setValue(new SyncString(value));
        }
    }
}
