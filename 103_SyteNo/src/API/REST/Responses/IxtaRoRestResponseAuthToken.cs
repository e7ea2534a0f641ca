/*
 * Adds the token string to the common response fields.
 */
using System.Reflection;

namespace SyteNo.API.REST.Responses;

[Obfuscation(Exclude = true)]
class IxtaRoRestResponseAuthToken : IxtaRoRestResponseBase
{
    public string Token { get; set; }
}
