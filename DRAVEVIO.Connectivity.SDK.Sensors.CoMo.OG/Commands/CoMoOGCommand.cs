/*
 * Binds command metadata to the CoMoOG device type, and limits the listener type to CoMo processor
 * listeners.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Configurations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Commands
{
	public class CoMoOGCommand<TListener, TInput, TOutput> : DeviceCommandBase<CoMoOGDeviceType, TListener, TInput, TOutput>
		where TListener : ICoMoProcessorListener
	{
		internal CoMoOGCommand(CommandMetadata commandMetadata)
				: base(commandMetadata)
		{
		}

		/// <summary>
		/// The constructor is internal, so outside code gets a command only through this
		/// conversion, by plain assignment from CommandMetadata.
		/// </summary>
		public static implicit operator CoMoOGCommand<TListener, TInput, TOutput>(CommandMetadata commandMetadata)
		{
			return new CoMoOGCommand<TListener, TInput, TOutput>(commandMetadata);
		}
	}
}
