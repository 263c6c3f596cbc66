namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public enum TakeOrPickRequestType
    {
        TakePicture,
        PickPicture
    }

    /// <summary>
    /// Chosen action for JoinOrganizationUseCase. None and RequestMoreInfo only navigate back
    /// there.
    /// </summary>
    public enum JoinOrganizationType
    {
        None,
        CreateNew,
        JoinViaName,
        JoinViaMail,
        Migrate,
        RequestMoreInfo,
        Skip
    }
}
