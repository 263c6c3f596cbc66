namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors.Base
{
    using System.Net;
    using System.Threading.Tasks;
    using Core.CommunicationTypes.RestApi;
    using Core.Processor;
    using Listeners;
    using Models;
    using Refit;

    /// <summary>
    /// Base of the processors which call the web service of the MSR sensor.
    /// </summary>
    internal abstract class MSRProcessor<TInput, TOutput, TListener> : CommandProcessorBase<TInput, TOutput, TListener, RestApiTransporter, MSRError>
        where TListener : IMSRProcessorListener
    {
        protected MSRProcessor(RestApiTransporter transporter) : base(transporter)
        {
        }

        /// <summary>
        /// Subclasses make the REST call here. A Refit ApiException thrown here reaches the
        /// listeners as an MSRError.
        /// </summary>
        protected abstract Task<TOutput> RequestAsync(TInput data);

        protected override async Task<TOutput> ExecuteAsync(TInput data)
        {
            try
            {
                return await RequestAsync(data);
            }
            catch (ApiException exception)
            {
                // A 401 maps to Unauthorized and any other status to RequestFailed; the numeric
                // status is kept either way. Only ApiException is caught; other exceptions
                // propagate.
                var type = exception.StatusCode == HttpStatusCode.Unauthorized ? MSRErrorType.Unauthorized : MSRErrorType.RequestFailed;
                ThrowErrorEvents(new MSRError(type, (int)exception.StatusCode));
                // Returns default(TOutput) after the error events: false for bool, null for
                // reference types. A false or null result can therefore come from the error path.
                return default;
            }
        }
    }
}
