/*
 * Adds the trades array to the common response fields.
 */
using SyteNo.API.REST.Models;
using System.Reflection;

namespace SyteNo.API.REST.Responses;

[Obfuscation(Exclude = true)]
class IxtaRoRestResponseTrade : IxtaRoRestResponseBase
{
    public IxtaRoTrade[] Trades { get; set; }
}
