/*
 * Turns an exception from a network call into an ApiError. The exception is first classified into
 * an ApiErrorCode by its type and, for HTTP errors, its status code. The network handler then
 * builds a message from the exception and that code.
 */
using DRAVEVIO.SmartSensor.Common.Network.Error;
using Newtonsoft.Json;
using Refit;
using System;
using System.Net;
using System.Net.Http;

namespace DRAVEVIO.SmartSensor.Common.Network.Utils
{
    public static class ErrorUtils
    {
        /// <summary>
        /// A null exception is allowed and yields NoContent. GetErrorMessage is still called with
        /// the null exception.
        /// </summary>
        public static ApiError CreateApiError(Exception ex)
        {
            ApiErrorCode code = GetErrorCode(ex);
            return new ApiError() { Exception = ex, Message = NetworkManager.NetworkManager.NetworkHandler.GetErrorMessage(ex, code), ErrorCode = code };
        }

        /// <summary>
        /// The checks run top to bottom and the first matching type wins. An exception matching
        /// more than one test therefore takes the earlier branch, so reordering them changes the
        /// result.
        /// </summary>
        private static ApiErrorCode GetErrorCode(Exception ex)
        {
            if (ex == null)
            {
                return ApiErrorCode.NoContent;
            }
            else if (ex is ApiException aex)
            {
                return ConvertToApiErrorCode(aex.StatusCode);
            }
            else if (ex is JsonReaderException)
            {
                return ApiErrorCode.ConversionFailure;
            }
            else if (ex is NetworkUnavailableException)
            {
                return ApiErrorCode.NetworkUnavailable;
            }
            else if (ex is HttpRequestTimeOutException)
            {
                return ApiErrorCode.OperationCanceled;
            }
            else if (ex is HttpRequestException)
            {
                // When an HttpRequestException wraps a WebException, name resolution, trust and
                // timeout failures count as NetworkUnavailable and any other status counts as
                // Other. Without a WebException inside, the code is ServiceUnavailable.
                WebException wex = ex.InnerException as WebException;

                if (wex != null)
                {
                    switch (wex.Status)
                    {
                        case WebExceptionStatus.NameResolutionFailure:
                        case WebExceptionStatus.TrustFailure:
                        case WebExceptionStatus.Timeout:
                            return ApiErrorCode.NetworkUnavailable;
                        default:
                            return ApiErrorCode.Other;
                    }
                }

                return ApiErrorCode.ServiceUnavailable;
            }

            return ApiErrorCode.Other;
        }

        /// <summary>
        /// Maps HTTP statuses onto the app's codes, which do not all follow HTTP meaning: 404
        /// becomes AppUpdateRequired, 409 SensorNotFound and 405 InvalidSubscription. Redirects,
        /// proxy and gateway errors all count as ServiceUnavailable. Any status not listed, such as
        /// 400, falls through to Other.
        /// </summary>
        private static ApiErrorCode ConvertToApiErrorCode(HttpStatusCode statusCode)
        {
            switch (statusCode)
            {
                case HttpStatusCode.Gone:
                    return ApiErrorCode.SessionExpired;
                case HttpStatusCode.Unauthorized:
                    return ApiErrorCode.Unauthorized;
                case HttpStatusCode.Forbidden:
                    return ApiErrorCode.Forbidden;
                case HttpStatusCode.NotFound:
                    return ApiErrorCode.AppUpdateRequired;
                case HttpStatusCode.InternalServerError:
                    return ApiErrorCode.ServerError;
                case HttpStatusCode.Moved:
                case HttpStatusCode.UseProxy:
                case HttpStatusCode.BadGateway:
                case HttpStatusCode.ServiceUnavailable:
                case HttpStatusCode.GatewayTimeout:
                    return ApiErrorCode.ServiceUnavailable;
                case HttpStatusCode.RequestTimeout:
                    return ApiErrorCode.Timeout;
                case HttpStatusCode.NotAcceptable:
                    return ApiErrorCode.NotAcceptable;
                case HttpStatusCode.Conflict:
                    return ApiErrorCode.SensorNotFound;
                case HttpStatusCode.MethodNotAllowed:
                    return ApiErrorCode.InvalidSubscription;
                case HttpStatusCode.PreconditionFailed:
                    return ApiErrorCode.PreconditionFailed;
            }

            return ApiErrorCode.Other;
        }
    }
}
