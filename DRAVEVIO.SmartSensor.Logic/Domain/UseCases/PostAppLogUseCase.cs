using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Sends user feedback to the log API along with device and app details, optionally attaching
    /// the zipped log file.
    /// </summary>
    public class PostAppLogUseCase : IUseCase<PostAppLogUseCase.Parameters, PostAppLogUseCase.ICallback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly IAppLogger _logger;

        public PostAppLogUseCase(
            IApiInvoker apiInvoker,
            IAppLogger logger
            )
        {
            _apiInvoker = apiInvoker;
            _logger = logger;
        }

        public async Task ExecuteAsync(Parameters parameters, ICallback callback = null)
        {
            // Parameters must not be null, since they are read without a check. LogType is always
            // UserFeedback and AppBuildType is always reported as Release.
            var request = new AppLogRequest()
            {
                LogType = LogType.UserFeedback,
                LogLevel = parameters.LogLevel,
                FeedbackMessage = parameters.FeedbackMessage,
                AttachLogFile = parameters.AttachLogFile,
                OsVersion = DeviceParameterUtils.GetOsVersion(),
                AppVersion = DeviceParameterUtils.GetAppVersion(),
                DeviceUID = DeviceParameterUtils.GetDeviceUid(),
                AppBuildType = BuildConfigurationType.Release.ToString()
            };

            if (parameters.AttachLogFile)
            {
                // The log file is read only when an attachment is requested. Its bytes are sent as
                // Base64 text, and IsCompressed marks them as zipped.
                byte[] zipBytes = await _logger.GetZippedLogFileContentAsync();
                request.LogFile = new AppLogFileContent()
                {
                    IsCompressed = true,
                    LogFileContent = Convert.ToBase64String(zipBytes)
                };
            }

            // Each outcome is passed straight to the callback. Without a callback, the outcome is
            // dropped.
            await _apiInvoker.InvokeAsync(AppLogApi.PostAppLog(request)
                                            .OnSuccess((response) =>
                                            {
                                                callback?.OnAppLogSuccess();
                                            })
                                            .OnFailure((apiError) =>
                                            {
                                                callback?.OnAppLogFail(apiError);
                                            })
                                          );

        }

        public void Stop()
        { }

        #region Parameters Definition
        public class Parameters
        {
            public string FeedbackMessage { get; set; }
            public LogLevelType LogLevel { get; set; }
            public bool AttachLogFile { get; set; }
        }
        #endregion

        #region Callback Interface
        public interface ICallback
        {
            void OnAppLogSuccess();
            void OnAppLogFail(ApiError error);
        }
        #endregion

    }
}
