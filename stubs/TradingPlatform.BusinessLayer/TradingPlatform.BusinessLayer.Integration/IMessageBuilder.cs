// Stand-in for the trading platform's API: a platform object that can be turned back into the message it was made from.
namespace TradingPlatform.BusinessLayer.Integration
{
    public partial interface IMessageBuilder<out T>
        where T : Message
    {
        T BuildMessage();
    }
}
