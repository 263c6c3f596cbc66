/*
 * Wraps a single DateTime, named UTCTime, in a response.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.User
{
    public class UTCTimeStampResponseDTO : BaseDTO
    {
        public DateTime UTCTime { get; set; }
    }
}
