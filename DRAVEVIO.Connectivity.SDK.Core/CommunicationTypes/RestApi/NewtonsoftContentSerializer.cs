using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Refit;

namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi
{
    /// <summary>
    /// Serializes the bodies of the web service calls with Json.NET, as the device models are annotated for it.
    /// </summary>
    internal class NewtonsoftContentSerializer : IHttpContentSerializer
    {
        public HttpContent ToHttpContent<T>(T item)
        {
            // Bodies are sent as UTF-8 JSON with the application/json media type.
            return new StringContent(JsonConvert.SerializeObject(item), Encoding.UTF8, "application/json");
        }

        public async Task<T> FromHttpContentAsync<T>(HttpContent content, CancellationToken cancellationToken = default)
        {
            var json = await content.ReadAsStringAsync(cancellationToken);
            // An empty body gives default(T), null or zero, instead of a Json.NET error.
            return string.IsNullOrEmpty(json) ? default : JsonConvert.DeserializeObject<T>(json);
        }

        public string GetFieldNameForProperty(PropertyInfo propertyInfo)
        {
            // Null when the property has no JsonProperty attribute; inherited attributes count.
            return propertyInfo.GetCustomAttribute<JsonPropertyAttribute>(true)?.PropertyName;
        }
    }
}
