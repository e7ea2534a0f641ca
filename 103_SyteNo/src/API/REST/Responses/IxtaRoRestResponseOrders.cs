/*
 * Adds the orders array, held in a public field, to the common fields.
 */
using SyteNo.API.REST.Models;
using System.Reflection;

namespace SyteNo.API.REST.Responses;

[Obfuscation(Exclude = true)]
class IxtaRoRestResponseOrders : IxtaRoRestResponseBase
{
    public IxtaRoOrder[] Orders;
}
