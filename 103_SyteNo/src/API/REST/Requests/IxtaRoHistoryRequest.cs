/*
 * Request body for history of one contract. It carries a start and end time, the unit and
 * unitNumber values, a limit, and the live and includePartialBar flags, each sent under the JSON
 * name shown.
 */
using Newtonsoft.Json;
using System.Reflection;

namespace SyteNo.API.REST.Requests;

[Obfuscation(Exclude = true)]
class IxtaRoHistoryRequest
{
    [JsonProperty("contractId")]
    public string ContractId { get; set; }

    [JsonProperty("live")]
    public bool Live { get; set; }

    [JsonProperty("startTime")]
    public DateTime StartTime { get; set; }

    [JsonProperty("endTime")]
    public DateTime EndTime { get; set; }

    [JsonProperty("unit")]
    public int Unit { get; set; }

    [JsonProperty("unitNumber")]
    public int UnitNumber { get; set; }

    [JsonProperty("limit")]
    public int Limit { get; set; }

    [JsonProperty("includePartialBar")]
    public bool IncludePartialBar { get; set; }
}
