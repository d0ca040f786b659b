// Stand-in for the maker's log formatting: a message as one line of JSON.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Braroro.Elvovia.TC.Libs.Abstractions
{
    public static class LogExtensions
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            Converters = { new JsonStringEnumConverter() }
        };

        public static string ToStringLog(this object value)
        {
            return JsonSerializer.Serialize(value, Options);
        }
    }
}
