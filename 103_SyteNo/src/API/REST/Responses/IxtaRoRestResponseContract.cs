/*
 * Adds a single contract to the common response fields.
 */
using SyteNo.API.REST.Models;
using System.Reflection;

namespace SyteNo.API.REST.Responses;

[Obfuscation(Exclude = true)]
class IxtaRoRestResponseContract : IxtaRoRestResponseBase
{
    public IxtaRoContract Contract { get; set; }
}
