// Stand-in for the trading platform's API: a plug-in that the host can add an indicator to (dropped or picked).
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IIndicatorSupportedPlugin
    {
        void AddIndicator(IndicatorInfo indicatorInfo, IList<SettingItem> customSettings);
    }
}
