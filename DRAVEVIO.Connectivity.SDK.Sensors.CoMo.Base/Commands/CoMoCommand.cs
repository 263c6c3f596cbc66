using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Commands {
	public class CoMoCommand<TListener, TInput, TOutput> : DeviceCommandBase<CoMoDeviceType, TListener, TInput, TOutput> where
		TListener : ICoMoProcessorListener {
		internal CoMoCommand(CommandMetadata commandMetadata) : base(commandMetadata) {
		}

		/// <summary>
		/// The constructor is internal, so code outside this assembly gets commands only by
		/// assigning a CommandMetadata through this conversion.
		/// </summary>
		public static implicit operator CoMoCommand<TListener, TInput, TOutput>(CommandMetadata commandMetadata) {
			return new CoMoCommand<TListener, TInput, TOutput>(commandMetadata);
		}
	}
}
