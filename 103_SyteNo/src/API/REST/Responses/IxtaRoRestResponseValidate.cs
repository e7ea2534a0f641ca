/*
 * Adds the NewToken string to the common response fields.
 */
using System.Reflection;

namespace SyteNo.API.REST.Responses;

[Obfuscation(Exclude = true)]
class IxtaRoRestResponseValidate : IxtaRoRestResponseBase
{
    public string NewToken { get; set; }
}
