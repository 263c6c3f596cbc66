/*
 * Self-test options. FirmwareVersion is internal, so only this assembly can read or set it.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public class CoMoSelfTestRequest
    {  
        public bool NewTest { get; set; }
       
        internal string FirmwareVersion { get; set; }
      
        public long CurrentUnixTimeMillis { get; set; }
    }
}
