/*
 * Adds the accounts array to the common success and error fields of the base response.
 */
using SyteNo.API.REST.Models;
using System.Reflection;

namespace SyteNo.API.REST.Responses;

[Obfuscation(Exclude = true)]
class IxtaRoRestResponseAccount : IxtaRoRestResponseBase
{
    public IxtaRoAccount[] Accounts { get; set; }
}
