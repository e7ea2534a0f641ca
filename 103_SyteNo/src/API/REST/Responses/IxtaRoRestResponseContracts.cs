/*
 * Adds an array of contracts to the common response fields.
 */
using SyteNo.API.REST.Models;
using System.Reflection;

namespace SyteNo.API.REST.Responses;

[Obfuscation(Exclude = true)]
class IxtaRoRestResponseContracts : IxtaRoRestResponseBase
{
    public IxtaRoContract[] Contracts { get; set; }
}
