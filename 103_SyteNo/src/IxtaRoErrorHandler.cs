using TradingPlatform.BusinessLayer;

namespace SyteNo.API.Clients
{
    /// <summary>Turns a login error code of the server into a message.</summary>
    internal class IxtaRoErrorHandler
    {
        public string GetErrorMessage(int errorCode) => TradingPlatform.BusinessLayer.API.EXCEPTION_LOGIN_FAILED + errorCode;
    }
}
