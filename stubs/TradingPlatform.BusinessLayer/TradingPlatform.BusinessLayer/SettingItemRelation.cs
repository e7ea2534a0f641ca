// Stand-in for the trading platform's API: a relation that ties a setting to another setting's value.

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemRelation
    {
    }
}
