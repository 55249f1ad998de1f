// Evvovik.Net.Http is not in the code base; written from the calls of RegistrationClient,
// ServiceClientBase's users and MultiUrlServiceClient.
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Thinktecture.Net.Http;

namespace Evvovik.Net.Http
{
    /// <summary>
    /// Callers receive the IHttpClient abstraction rather than a raw HttpClient, so the client they
    /// use can be replaced behind this factory.
    /// </summary>
    public interface IHttpClientFactory
    {
        IHttpClient CreateClient();
    }

    public class HttpClientFactory : IHttpClientFactory
    {
        /// <summary>
        /// Each call builds a new HttpClient inside the adapter, and the caller owns it;
        /// ServiceClientBase.Send creates one per request and disposes it.
        /// </summary>
        public IHttpClient CreateClient()
        {
            return new HttpClientAdapter(new HttpClient());
        }
    }

    public class RemoteCallException : Exception
    {
        public HttpStatusCode StatusCode { get; }
        public Uri Url { get; }

        /// <summary>True when the service's own action answered with the error (not the transport).</summary>
        public bool FromEvvovikServiceAction { get; }

        /// <summary>
        /// The base message carries the numeric status, so 404 for a url u reads "Remote call to u
        /// failed. Status code: 404"; the body text is in the inner exception.
        /// </summary>
        public RemoteCallException(HttpStatusCode statusCode, Uri url, bool fromEvvovikServiceAction, Exception innerException)
            : base($"Remote call to {url} failed. Status code: {(int)statusCode}", innerException)
        {
            StatusCode = statusCode;
            Url = url;
            FromEvvovikServiceAction = fromEvvovikServiceAction;
        }
    }

    /// <summary>JSON body (UTF-8, application/json) of the given value.</summary>
    public class JsonContent : HttpContentAdapter
    {
        /// <summary>
        /// JsonContent writes and ReadAsJsonAsync reads with these same settings, so an IPAddress
        /// makes the round trip as its text form.
        /// </summary>
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            Converters = { new IPAddressConverter() }
        };

        public JsonContent(object value)
            : base(new StringContent(JsonConvert.SerializeObject(value, Settings), Encoding.UTF8, "application/json"))
        {
        }
    }

    public static class HttpContentExtensions
    {
        public static async Task<T> ReadAsJsonAsync<T>(this IHttpContent content)
        {
            var json = await content.ReadAsStringAsync().ConfigureAwait(false);
            // Any body that Json.NET cannot read as T makes this call throw rather than return a
            // default.
            return JsonConvert.DeserializeObject<T>(json, JsonContent.Settings);
        }
    }

    /// <summary>Writes an IP address as its text form ("127.0.0.1", "::1").</summary>
    public class IPAddressConverter : JsonConverter<IPAddress>
    {
        public override void WriteJson(JsonWriter writer, IPAddress value, JsonSerializer serializer)
        {
            // A null address is written as JSON null.
            writer.WriteValue(value?.ToString());
        }

        public override IPAddress ReadJson(JsonReader reader, Type objectType, IPAddress existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // Any token that is not a string, such as null or a number, gives null; a string that
            // is not a valid address makes IPAddress.Parse throw FormatException.
            return reader.Value is string text ? IPAddress.Parse(text) : null;
        }
    }
}
