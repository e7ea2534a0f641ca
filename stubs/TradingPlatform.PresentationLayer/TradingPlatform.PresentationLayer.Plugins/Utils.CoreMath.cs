// Stand-in for the trading platform's API: the platform's number helpers as the presentation layer offers them (the
// business layer's CoreMath does the work).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class Utils
    {
        public static class CoreMath
        {
            public static int GetValuePrecision(decimal value) => TradingPlatform.BusinessLayer.Utils.CoreMath.GetValuePrecision(value);
        }
    }
}
