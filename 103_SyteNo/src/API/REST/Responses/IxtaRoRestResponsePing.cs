/*
 * Adds the pong string to the common response fields.
 */
using System.Reflection;

namespace SyteNo.API.REST.Responses;

[Obfuscation(Exclude = true)]
class IxtaRoRestResponsePing : IxtaRoRestResponseBase
{
    public string Pong { get; set; }
}
