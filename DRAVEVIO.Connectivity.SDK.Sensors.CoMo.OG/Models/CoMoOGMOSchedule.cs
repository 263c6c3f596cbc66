/*
 * Holds one MO schedule entry, plus a shared default entry for temperature.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models
{
	public class CoMoOGMOSchedule
	{
		public byte ScheduleID { get; set; }
		public uint Interval { get; set; }
		public uint TimeOffset { get; set; }
		public byte ProfileID { get; set; }
		public bool IsActive { get; set; }

		/// <summary>
		/// readonly fixes only the reference; the properties stay settable, and any change to them
		/// reaches every user of this instance.
		/// </summary>
		public static readonly CoMoOGMOSchedule DefaultTemperatureSchedule = new CoMoOGMOSchedule
		{
			ScheduleID = 1,
			ProfileID = 5,
			Interval = 300,
			TimeOffset = 0,
			IsActive = true
		};
	}
}
