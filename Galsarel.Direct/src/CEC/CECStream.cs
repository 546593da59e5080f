/*
 * One stream entry of the configuration: its policy holder, actor id and a flag on pinning from
 * new accounts, plus stream-level policies and locations.
 */
using Galsarel.General.Configuration;
using Galsarel.General.Utilities;
using Galsarel.Diagnostics.Client;

namespace Galsarel.Direct.CEC
{
    public class CECStream
    {
        public string id { get; set; }
        public string name { get; set; }
        public string policyHolderId { get; set; }
        public string policyHolderOrganizationId { get; set; }
        public string policyHolderType { get; set; }
        public string actorId { get; set; }
        public bool canUsersPinFromNewAccounts { get; set; }
        public CECPolicy[] policies { get; set; }
        public CECLocation[] locations { get; set; }

        public CECStream()
        {
        }
    }
}
