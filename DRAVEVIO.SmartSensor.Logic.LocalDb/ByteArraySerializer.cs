/*
 * Extension methods that turn any object into UTF-8 JSON bytes through Newtonsoft.Json and turn
 * such bytes back into an instance of a given runtime type. Serialize returns null for a null
 * object. Deserialize returns null when the data or type is null, or when parsing fails, and logs
 * the failure.
 */
using System;
using System.IO;
using System.Text;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb
{
    public static class ByteArraySerializer
    {
        public static byte[] Serialize<T>(this T obj)
        {
            if (obj == null)
                return null;
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(obj));
        }

        public static object Deserialize(this byte[] data, Type type)
        {
            if (data == null || type == null)
                return null;

            using (MemoryStream memoryStream = new MemoryStream(data))
            {
                using (StreamReader streamReader = new StreamReader(memoryStream, Encoding.UTF8))
                {
                    try
                    {
                        return JsonSerializer.Create().Deserialize(streamReader, type);
                    }
                    catch (Exception e)
                    {
                        _logger.Log("Error trying to deserialize data into type: " + type.Name + "\n" + e.ToString(), LogLevel.Error);
                    }

                    return null;
                }
            }
        }

        /// <summary>
        /// Resolved from DependencyManager during static initialization, so IAppLogger must be
        /// registered before this class is first used.
        /// </summary>
        private static readonly IAppLogger _logger = DependencyManager.Resolve<IAppLogger>();
    }
}
