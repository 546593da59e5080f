/*
 * One value of a policy. value holds the setting as text, which AllowOverride compares with true
 * ignoring case, and dataType names its type.
 */
using Newtonsoft.Json;
using Galsarel.General.Configuration;
using Galsarel.Diagnostics.Client;
using Galsarel.General.Utilities;

namespace Galsarel.Direct.CEC
{
    public class CECValue
    {
        public string id { get; set; }
        public string displayName { get; set; }
        public string value { get; set; }
        public string dataType { get; set; }

        public CECValue()
        {
        }
    }
}
