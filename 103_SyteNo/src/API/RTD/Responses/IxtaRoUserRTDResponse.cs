/*
 * Wraps one user stream message: an action plus a payload of type T.
 */
using System.Reflection;

namespace SyteNo.API.RTD.Responses;

[Obfuscation(Exclude = true)]
class IxtaRoUserRTDResponse<T>
{
    public IxtaRoUserRTDResponseAction Action { get; set; }
    public T Data { get; set; }
}
