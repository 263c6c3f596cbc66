namespace DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network
{
    public static class ConfigurationProfileConstants
    {
        // Displayable profile list for motor installation
        // Duplicate from 'SensorProfileID.cs' backend
        public const int MsrMotorDolVtId = 11;
        public const int MsrMotorDolVId = 21;
        public const int MsrMotorLorlarioSyncId = 32;
        public const int MsrMotorSynchronousMotorsId = 74;

    }
}
