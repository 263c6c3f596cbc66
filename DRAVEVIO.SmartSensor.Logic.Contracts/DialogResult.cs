namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    public enum DialogResult
    {
        /// <summary>
        /// Cancel is the zero value, so default(DialogResult) reads as Cancel.
        /// </summary>
        Cancel,
        Ok,
        Neutral
    }

    public delegate void DialogClosedEventHandler(DialogResult result);
}
