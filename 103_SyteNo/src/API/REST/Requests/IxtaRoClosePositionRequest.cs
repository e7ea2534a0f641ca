/*
 * Request body naming the account, the contract and a size for closing a position.
 */
using Newtonsoft.Json;
using System.Reflection;

namespace SyteNo.API.REST.Requests;

[Obfuscation(Exclude = true)]
class IxtaRoClosePositionRequest
{
    [JsonProperty("accountId")]
    public int AccountId { get; set; }

    [JsonProperty("contractId")]
    public string ContractId { get; set; }

    [JsonProperty("size")]
    public int Size { get; set; }
}
