/*
 * Maps one order from the REST JSON, with its status, type, side, size and optional prices. The
 * two timestamps are read as DateTimeOffset into public fields, and CreationTime and UpdateTime
 * return them as UTC DateTime values.
 */
using Newtonsoft.Json;
using SyteNo.API.REST.Requests;
using System.Reflection;

namespace SyteNo.API.REST.Models;

[Obfuscation(Exclude = true)]
class IxtaRoOrder
{
    [JsonProperty("creationTimestamp")]
    public DateTimeOffset creationTimestamp;

    [JsonProperty("updateTimestamp")]
    public DateTimeOffset updateTimestamp;

    [JsonProperty("id")]
    public long Id { get; set; }

    [JsonProperty("accountId")]
    public int AccountId { get; set; }

    [JsonProperty("contractId")]
    public string ContractId { get; set; }

    [JsonProperty("status")]
    public IxtaRoOrderStatus Status { get; set; }

    [JsonProperty("type")]
    public IxtaRoOrderType OrderType { get; set; }

    [JsonProperty("side")]
    public int Side { get; set; }

    [JsonProperty("size")]
    public int Size { get; set; }

    /// <summary>
    /// These three stay null when the JSON omits the value or sends null.
    /// </summary>
    [JsonProperty("limitPrice")]
    public double? LimitPrice { get; set; }

    [JsonProperty("stopPrice")]
    public double? StopPrice { get; set; }

    [JsonProperty("fillVolume")]
    public double? FillVolume { get; set; }

    /// <summary>
    /// UtcDateTime shifts the offset time to UTC and returns a Utc-kind value; for example, 10:00
    /// at +02:00 gives 08:00.
    /// </summary>
    public DateTime CreationTime => creationTimestamp.UtcDateTime;

    public DateTime UpdateTime => updateTimestamp.UtcDateTime;
}
