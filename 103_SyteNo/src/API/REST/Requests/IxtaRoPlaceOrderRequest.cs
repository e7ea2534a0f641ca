/*
 * Request body for a new order: account, contract, order type, side and size, plus optional limit,
 * stop and trail prices, a custom tag and a linked order id.
 */
using Newtonsoft.Json;
using System.Reflection;

namespace SyteNo.API.REST.Requests;

[Obfuscation(Exclude = true)]
class IxtaRoPlaceOrderRequest
{
    [JsonProperty("accountId")]
    public int AccountId { get; set; }

    [JsonProperty("contractId")]
    public string ContractId { get; set; }

    /// <summary>
    /// With default Newtonsoft settings this enum is written as its number rather than its name.
    /// </summary>
    [JsonProperty("type")]
    public IxtaRoOrderType OrderType { get; set; }

    [JsonProperty("side")]
    public int Side { get; set; }

    [JsonProperty("size")]
    public int Size { get; set; }

    [JsonProperty("limitPrice")]
    public double? LimitPrice { get; set; }

    [JsonProperty("stopPrice")]
    public double? StopPrice { get; set; }

    [JsonProperty("trailPrice")]
    public double? TrailPrice { get; set; }

    [JsonProperty("customTag")]
    public string CustomTag { get; set; }

    [JsonProperty("linkedOrderId")]
    public int? LinkedOrderId { get; set; }
}
