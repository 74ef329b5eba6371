using System.Text.Json;
using System.Text.Json.Nodes;

namespace Licensing;

internal static class ForecastMapper
{
    /// <summary>
    /// A new object copied from the forecast, read the same way as ReportBuilder.GetAdvisory reads
    /// it, so that the report's changes never reach the caller's object.
    /// </summary>
    public static JsonObject BuildForecastJson(object forecast) =>
        (forecast is JsonNode node ? node.DeepClone() : JsonSerializer.SerializeToNode(forecast, JsonOptions.Options))!.AsObject();
}
