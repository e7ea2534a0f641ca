/*
 * Maps one position from the REST JSON. The creation time is read as a DateTimeOffset, and Time
 * converts it to a UTC DateTime.
 */
using Newtonsoft.Json;
using System.Reflection;

namespace SyteNo.API.REST.Models;

[Obfuscation(Exclude = true)]
class IxtaRoPosition
{
    [JsonProperty("id")]
    public long Id { get; set; }

    [JsonProperty("accountId")]
    public int AccountId { get; set; }

    [JsonProperty("contractId")]
    public string ContractId { get; set; }

    [JsonProperty("creationTimestamp")]
    public DateTimeOffset creationTimestamp { get; set; }

    [JsonProperty("type")]
    public IxtaRoPositionType PositionType { get; set; }

    [JsonProperty("size")]
    public double Size { get; set; }

    [JsonProperty("averagePrice")]
    public double AveragePrice { get; set; }

    /// <summary>
    /// For example, 12:00 at -05:00 gives 17:00 UTC.
    /// </summary>
    public DateTime Time => creationTimestamp.UtcDateTime;
}
