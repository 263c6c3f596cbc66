/*
 * NotApplicable is -1, below Unknown at 0; Good to Poor run 1 to 3.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum ConditionIndexStatus
    {
        NotApplicable = -1,
        Unknown = 0,
        Good = 1,
        Tolerable = 2,
        Poor = 3
    }
}
