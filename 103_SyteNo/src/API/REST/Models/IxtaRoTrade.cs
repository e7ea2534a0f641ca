/*
 * Maps one trade from the REST JSON, with its price, fees, side, size, voided flag and order id.
 * profitAndLoss is nullable and maps to PNL.
 */
using Newtonsoft.Json;
using System.Reflection;

namespace SyteNo.API.REST.Models;

[Obfuscation(Exclude = true)]
class IxtaRoTrade
{
    [JsonProperty("id")]
    public long Id { get; set; }

    [JsonProperty("accountId")]
    public int AccountId { get; set; }

    [JsonProperty("contractId")]
    public string ContractId { get; set; }

    [JsonProperty("creationTimestamp")]
    public DateTime CreationTimestamp { get; set; }

    [JsonProperty("price")]
    public double Price { get; set; }

    [JsonProperty("profitAndLoss")]
    public double? PNL { get; set; }

    [JsonProperty("fees")]
    public double Fee { get; set; }

    [JsonProperty("side")]
    public int Side { get; set; }

    [JsonProperty("size")]
    public int Size { get; set; }

    [JsonProperty("voided")]
    public bool Voided { get; set; }

    [JsonProperty("orderId")]
    public long OrderId { get; set; }

    /// <summary>
    /// ToUniversalTime leaves a Utc-kind value unchanged but treats an Unspecified or Local value
    /// as local time, so the result depends on how the timestamp was parsed.
    /// </summary>
    public DateTime Time => CreationTimestamp.ToUniversalTime();
}
