/*
 * Common success, error code and error message fields. They have no JsonProperty names, so
 * Newtonsoft binds them by property name, ignoring case.
 */
using System.Reflection;

namespace SyteNo.API.REST.Responses;

[Obfuscation(Exclude = true)]
class IxtaRoRestResponseBase
{
    public bool Success { get; set; }
    public int ErrorCode { get; set; }
    public object ErrorMessage { get; set; }
}
