/*
 * Login request body holding the user name, password, device id, app id and verify key, all as
 * strings under camelCase JSON names.
 */
using Newtonsoft.Json;
using System.Reflection;

namespace SyteNo.API.REST.Requests;

[Obfuscation(Exclude = true)]
class IxtaRoLoginRequest
{
    [JsonProperty("userName")]
    public string UserName { get; set; }

    [JsonProperty("password")]
    public string Password { get; set; }

    [JsonProperty("deviceId")]
    public string DeviceId { get; set; }

    [JsonProperty("appId")]
    public string AppId { get; set; }

    [JsonProperty("verifyKey")]
    public string VerifyKey { get; set; }
}
