/*
 * Adds the bars array to the common response fields.
 */
using SyteNo.API.REST.Models;
using System.Reflection;

namespace SyteNo.API.REST.Responses;

[Obfuscation(Exclude = true)]
class IxtaRoRestResponseBar : IxtaRoRestResponseBase
{
    public IxtaRoBar[] Bars { get; set; }
}
