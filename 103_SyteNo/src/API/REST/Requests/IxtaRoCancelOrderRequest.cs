/*
 * Request body naming the account and the order to cancel, written as accountId and orderId.
 */
using Newtonsoft.Json;
using System.Reflection;

namespace SyteNo.API.REST.Requests;

[Obfuscation(Exclude = true)]
class IxtaRoCancelOrderRequest
{
    [JsonProperty("accountId")]
    public int AccountId { get; set; }

    [JsonProperty("orderId")]
    public long OrderId { get; set; }
}
