// Stand-in for the trading platform's API: how an additional info value is coloured.

namespace TradingPlatform.BusinessLayer
{
    public enum AdditionalInfoItemFormatingType
    {
        None,
        Ok_WarningDown_Alert,
        Money,
        Currency,
        AsCurrency,
        AsPercentage,
    }
}
