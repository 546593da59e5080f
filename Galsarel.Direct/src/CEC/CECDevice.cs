/*
 * Data holder for a device with an id, a name, a reporting flag and the CECDeviceFamily it belongs
 * to; it has only auto-properties and no behavior.
 */
using Newtonsoft.Json;
using Galsarel.General.Configuration;
using Galsarel.Diagnostics.Client;
using Galsarel.General.Utilities;

namespace Galsarel.Direct.CEC
{
    public class CECDevice
    {
        public string id { get; set; }
        public string name { get; set; }
        public bool isReportingDevice { get; set; }
        public CECDeviceFamily deviceFamily { get; set; }

        public CECDevice()
        {
        }
    }
}
