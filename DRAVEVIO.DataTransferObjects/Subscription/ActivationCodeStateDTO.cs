/*
 * Holds one activation code state with the user name and date of that state.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System;

namespace DRAVEVIO.DataTransferObjects.Subscription
{
    public class ActivationCodeStateDTO:BaseDTO
    {
        public ActivationCodeState state { get; set; }
        public string userName { get; set; }
        public DateTime stateDate { get; set; }
    }
}
