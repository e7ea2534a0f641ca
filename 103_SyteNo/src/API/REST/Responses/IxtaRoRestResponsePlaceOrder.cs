/*
 * Adds the new order id. It is nullable, so a reply without an id leaves it null.
 */
using System.Reflection;

namespace SyteNo.API.REST.Responses;

[Obfuscation(Exclude = true)]
class IxtaRoRestResponsePlaceOrder : IxtaRoRestResponseBase
{
    public long? OrderId { get; set; }
}
