// Stand-in for the maker's dodohold.core framework: string helpers and a DateTime JSON converter.
using System.Net;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace dodohold.core;

public static class StringExtensions
{
    public static string UrlDecode(this string value) => WebUtility.UrlDecode(value ?? string.Empty);
}

public class DateTimeConverterUsingDateTimeParse : JsonConverter<DateTime>
{
    public override DateTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
        DateTime.Parse(reader.GetString() ?? string.Empty);

    public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options) =>
        writer.WriteStringValue(value.ToString("yyyy-MM-dd HH:mm:ss"));
}
