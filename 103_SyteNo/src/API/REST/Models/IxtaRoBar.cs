/*
 * Maps one bar whose JSON uses the single-letter keys t, o, h, l, c and v for time, open, high,
 * low, close and volume. Prices are float and volume is int.
 */
using Newtonsoft.Json;
using System.Reflection;

namespace SyteNo.API.REST.Models;

[Obfuscation(Exclude = true)]
class IxtaRoBar
{
    [JsonProperty("t")]
    public DateTime Time { get; set; }

    [JsonProperty("o")]
    public float Open { get; set; }

    [JsonProperty("h")]
    public float High { get; set; }

    [JsonProperty("l")]
    public float Low { get; set; }

    [JsonProperty("c")]
    public float Close { get; set; }

    [JsonProperty("v")]
    public int Volume { get; set; }
}
