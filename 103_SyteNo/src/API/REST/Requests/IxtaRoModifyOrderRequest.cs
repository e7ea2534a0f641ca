/*
 * Request body for changing an order. Size and the three prices are nullable, so with default
 * Newtonsoft settings a field left null is written as a JSON null.
 */
using Newtonsoft.Json;
using System.Reflection;

namespace SyteNo.API.REST.Requests;

[Obfuscation(Exclude = true)]
class IxtaRoModifyOrderRequest
{
    [JsonProperty("accountId")]
    public int AccountId { get; set; }

    [JsonProperty("orderId")]
    public long OrderId { get; set; }

    [JsonProperty("size")]
    public int? Size { get; set; }

    [JsonProperty("limitPrice")]
    public double? LimitPrice { get; set; }

    [JsonProperty("stopPrice")]
    public double? StopPrice { get; set; }

    [JsonProperty("trailPrice")]
    public double? TrailPrice { get; set; }
}
