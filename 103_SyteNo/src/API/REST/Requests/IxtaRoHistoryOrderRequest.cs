using Newtonsoft.Json;
using System.Reflection;

namespace SyteNo.API.REST.Requests;

/// <summary>
/// Get history orders by parameters
/// </summary>
[Obfuscation(Exclude = true)]
class IxtaRoHistoryOrderRequest
{
    /// <summary>
    /// Id of account
    /// </summary>
    [JsonProperty("accountId")]
    public int AccountId { get; set; }
    /// <summary>
    /// Start time
    /// </summary>
    [JsonProperty("startTimestamp")]
    public DateTime StartTimestamp { get; set; }
    /// <summary>
    /// End time
    /// </summary>
    [JsonProperty("endTimestamp")]
    public DateTime EndTimestamp { get; set; }
}
