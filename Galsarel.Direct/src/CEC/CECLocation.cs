/*
 * Carries no data: Json.NET fills locations arrays with empty instances and ignores their fields.
 */
using Newtonsoft.Json;
using Galsarel.General.Configuration;
using Galsarel.Diagnostics.Client;
using Galsarel.General.Utilities;

namespace Galsarel.Direct.CEC
{
    public class CECLocation
    {
        public CECLocation()
        {
        }
    }
}
