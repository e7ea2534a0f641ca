/*
 * Maps one contract from the REST JSON and, unlike the other models, is public. The id is a
 * string, and tickSize and tickValue arrive as doubles.
 */
using Newtonsoft.Json;
using System.Reflection;

namespace SyteNo.API.REST.Models;

[Obfuscation(Exclude = true)]
public class IxtaRoContract
{
    [JsonProperty("id")]
    public string Id { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("description")]
    public string Description { get; set; }

    [JsonProperty("tickSize")]
    public double TickSize { get; set; }

    [JsonProperty("tickValue")]
    public double TickValue { get; set; }
}
