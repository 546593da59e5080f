/*
 * Root object that CECDirect deserializes the configuration JSON into: arrays of policies, sites
 * and streams, each left null when absent from the JSON.
 */
using Newtonsoft.Json;
using Galsarel.General.Configuration;
using Galsarel.Diagnostics.Client;
using Galsarel.General.Utilities;

namespace Galsarel.Direct.CEC
{
    public class CECConfig
    {
        public CECPolicy[] policies { get; set; }
        public CECSite[] sites { get; set; }
        public CECStream[] streams { get; set; }

        public CECConfig()
        {
        }
    }
}
