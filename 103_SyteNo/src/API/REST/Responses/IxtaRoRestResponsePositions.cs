/*
 * Adds the positions array to the common response fields.
 */
using SyteNo.API.REST.Models;
using System.Reflection;

namespace SyteNo.API.REST.Responses;

[Obfuscation(Exclude = true)]
class IxtaRoRestResponsePositions : IxtaRoRestResponseBase
{
    public IxtaRoPosition[] Positions { get; set; }
}
