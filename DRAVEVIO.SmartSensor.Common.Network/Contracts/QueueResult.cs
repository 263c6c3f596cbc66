/*
 * Pairs a success flag with an ApiError for a failed queue operation.
 */
using DRAVEVIO.SmartSensor.Common.Network.Error;

namespace DRAVEVIO.SmartSensor.Common.Network.Contracts
{
    public class QueueResult
    {
	    public bool IsSuccess { get; set; }
		
	    public ApiError Error { get; set; }
    }
}
