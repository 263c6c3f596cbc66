/*
 * Uploads a feedback or log report that was queued as a change log entry. ExecuteAsync takes the
 * report details from ChangeLog.Parameter and, if asked, attaches the zipped app log as Base64
 * text. It adds OS, app and device details and sends the request through InvokeApiAsync.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class PostAppLogSyncTask : SyncTaskBase
    {
        private readonly IAppLogger _logger;
        private readonly ILocalization _localization;

        public PostAppLogSyncTask(IApiInvoker apiInvoker, IConnectivityManager connectivity, ILocalization localization, IAppLogger logger) 
            : base(apiInvoker, connectivity)
        {
            _logger = logger;
            _localization = localization;
        }

        protected override async Task ExecuteAsync() {
            // If the parameter is anything other than an AppLogRequestBase, the entry is reported
            // done through Callback and nothing is uploaded.
            if (!(ChangeLog.Parameter is AppLogRequestBase logInfo)) {
                Callback?.OnSyncJobDone(ChangeLog);
                return;
            }

            var jobName = _localization.GetString("Sync_UploadLogReport");
            // When no attachment is requested, zipBytes stays null, the default for a byte array.
            var zipBytes = logInfo.AttachLogFile 
                ? await _logger.GetZippedLogFileContentAsync() 
                : default;

            // LogFile is filled only when zipBytes is non-null, and then it is flagged as
            // compressed. AppBuildType is always the enum name Release.
            var request = new AppLogRequest
            {
                LogType = logInfo.LogType,
                LogLevel = logInfo.LogLevel,
                FeedbackMessage = logInfo.FeedbackMessage,
                LogFile = zipBytes != default 
                    ? new AppLogFileContent { IsCompressed = true, LogFileContent = Convert.ToBase64String(zipBytes) }
                    : default,
                OsVersion = DeviceParameterUtils.GetOsVersion(),
                AppVersion = DeviceParameterUtils.GetAppVersion(),
                DeviceUID = DeviceParameterUtils.GetDeviceUid(),
                AppBuildType = BuildConfigurationType.Release.ToString()
            };

            await InvokeApiAsync(jobName, AppLogApi.PostAppLog(request));
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.AddLogReport;
    }
}
