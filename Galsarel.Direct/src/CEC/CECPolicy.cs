/*
 * One named policy with its values, display name, definition id and products.
 * CECDirect.AllowOverride matches on name and reads only the first value.
 */
using Newtonsoft.Json;
using Galsarel.General.Configuration;
using Galsarel.Diagnostics.Client;
using Galsarel.General.Utilities;

namespace Galsarel.Direct.CEC
{
    public class CECPolicy
    {
        public string id { get; set; }
        public string name { get; set; }
        public CECValue[] values { get; set; }
        public string displayName { get; set; }
        public string policyDefinitionId { get; set; }
        public CECProduct[] products { get; set; }

        public CECPolicy()
        {
        }
    }
}
