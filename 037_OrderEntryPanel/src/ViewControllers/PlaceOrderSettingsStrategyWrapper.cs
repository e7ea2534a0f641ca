/*
 * Gives an order-placing strategy's settings to the customization UI as per-item copies taken when
 * the wrapper is built, so editing them does not change the strategy info's own items.
 */
namespace OrderEntryPanel.ViewControllers;

using System.Diagnostics.CodeAnalysis;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Modules.PlaceOrderStrategies;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

public sealed class PlaceOrderSettingsStrategyWrapper : ICustomizable
{
    public System.Collections.Generic.IList<TradingPlatform.BusinessLayer.SettingItem> Settings 
    {
        get
        {
            // When there is no list, an empty list is returned and nothing is stored.
            return settings ?? new System.Collections.Generic.List<TradingPlatform.BusinessLayer.SettingItem>();
        }

        set
        {
            if (settings == null)
            {
                return;
            }

            // The incoming values are merged into the existing copies through UpdateValues, and
            // the stored list is kept rather than replaced.
            settings.UpdateValues(value, true);
        }
    }

    private readonly System.Collections.Generic.List<TradingPlatform.BusinessLayer.SettingItem> settings;

    public PlaceOrderSettingsStrategyWrapper(OrderPlacingStrategyInfo orderPlacingStrategyInfo)
    {
        settings = orderPlacingStrategyInfo.Settings.Select(r => r.GetCopy()).ToList();
    }
}
