/*
 * Maps one account from the REST JSON: an int id, a name, the balance as a double, and the
 * canTrade and isVisible flags.
 */
using Newtonsoft.Json;
using System.Reflection;

namespace SyteNo.API.REST.Models;

[Obfuscation(Exclude = true)]
class IxtaRoAccount
{
    [JsonProperty("id")]
    public int Id { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("balance")]
    public double Balance { get; set; }

    [JsonProperty("canTrade")]
    public bool CanTrade { get; set; }

    [JsonProperty("isVisible")]
    public bool IsVisible { get; set; }
}
