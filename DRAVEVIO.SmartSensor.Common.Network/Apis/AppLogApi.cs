/*
 * Sends an application log entry to the remote app-log API as a syncable call, pairing the upload
 * delegate with a ChangeLog that records a Post of an AppLog entity. The request is converted to a
 * transfer object with AutoMapper, using the profile this class provides.
 */
using System;
using DRAVEVIO.SmartSensor.Common.DataModels;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Service;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.DataTransferObjects.AppLog;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    public class AppLogApi : BaseApi<IAppLogApi>
    {
        /// <summary>
        /// The ChangeLog copies five request fields into a new AppLogRequestBase as soon as this
        /// method runs, so a null request throws here. The delegate maps the request only when it
        /// is executed.
        /// </summary>
        public static IApiCall<bool> PostAppLog(AppLogRequest request)
        {
            return CreateSyncableApiCall(
                async () =>
                {
                    var requestDto = Map<AppLogRequestDTO>(request);
                    await Api.PostAppLogAsync(requestDto);
                    // Yields true only after PostAppLogAsync completes; an exception from the call
                    // propagates out of the delegate.
                    return true;
                },
                new ChangeLog
                {
                    Method = ChangeMethod.Post,
                    Type = EntityType.AppLog,
                    Parameter = new AppLogRequestBase
                    {
                        LogType = request.LogType,
                        AttachLogFile = request.AttachLogFile,
                        FeedbackMessage = request.FeedbackMessage,
                        Error = request.Error,
                        LogLevel = request.LogLevel
                    }
                },
                true,
                false,
                false);
        }

        /// <summary>
        /// Returns the AutoMapper profile for this API's request-to-DTO mapping.
        /// </summary>
        protected override Profile ProvideMapProfile()
        {
            return new AppLogApiProfile();
        }
    }
}
