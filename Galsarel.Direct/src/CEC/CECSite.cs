/*
 * One site entry of the configuration: organization and id, name, provider and URL, the policy
 * holder's id, organization and type, plus the site's own locations and policies.
 */
using Newtonsoft.Json;
using Galsarel.General.Configuration;
using Galsarel.Diagnostics.Client;
using Galsarel.General.Utilities;

namespace Galsarel.Direct.CEC
{
    public class CECSite
    {
        public string organizationId { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public string provider { get; set; }
        public string url { get; set; }
        public string policyHolderId { get; set; }
        public string policyHolderOrganizationId { get; set; }
        public string policyHolderType { get; set; }
        public CECLocation[] locations { get; set; }
        public CECPolicy[] policies { get; set; }

        public CECSite()
        {
        }
    }
}
