/*
 * WirelessHart settings to write; the settings writer skips any member left null.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models
{
	public class CoMoOGWirelessHartSettings
	{
		public byte[] WHMac { get; set; }
		public ushort? NetworkID { get; set; }
		public string NetworkJoinKey { get; set; }
		public string NetworkTagName { get; set; }
	}
}
