namespace DRAVEVIO.SmartSensor.Common.Network.Error
{
    /// <summary>
    /// Error codes of api calls; codes taken from an HTTP status carry its number.
    /// </summary>
    public enum ApiErrorCode
    {
        Other = 0,
        NetworkUnavailable = 1,
        /// <summary>
        /// An alias has the same number as its target, so neither a switch nor ToString can tell
        /// NoInternet from NetworkUnavailable.
        /// </summary>
        NoInternet = NetworkUnavailable,
        ConversionFailure = 2,
        OperationCanceled = 3,
        AccessDenied = 4,
        ResourceNotFound = 5,
        SensorAlreadyAssigned = 6,
        ForbiddenCrossPlantAssetCreation = 7,
        BatchDataAlreadyCreated = 8,
        NoContent = 204,
        Unauthorized = 401,
        Forbidden = 403,
        /// <summary>
        /// An HTTP 404 counts as an app update being required. NotFound and UnknownEndpoint are
        /// this same value.
        /// </summary>
        AppUpdateRequired = 404,
        NotFound = AppUpdateRequired,
        UnknownEndpoint = AppUpdateRequired,
        InvalidSubscription = 405,
        NotAcceptable = 406,
        Timeout = 408,
        SensorNotFound = 409,
        SessionExpired = 410,
        PreconditionFailed = 412,
        ServerError = 500,
        ServiceUnavailable = 503
    }
}
