/*
 * Builds the starting order entry data for a screen that edits an existing position, so the form
 * opens with the position's current stop-loss and take-profit. GetInfo describes the screen
 * window. GetOrderEntryData reads a Position from the plugin parameters, takes the data the base
 * class builds, and then replaces its stop-loss and take-profit holders with values taken from the
 * position's orders.
 */
namespace OrderEntryPanel;

using OrderEntryPanel.ViewModels.ModifyScreens;

using OrderEntryPanel.Views.ModifyScreens;

using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.OrderEntry;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;

/// <summary>
/// Modify position screen
/// </summary>
public class ModifyPositionScreen : PositionScreen<ModifyPositionViewModel, ModifyPositionScreenView>
{
    /// <summary>
    /// Returns plugin information
    /// </summary>
    /// <returns><see cref="PluginInfo"/></returns>
    public static new PluginInfo GetInfo() =>
        new()
        {
            Name = Values.ModifyPositionScreenName,
            FolderName = Values.OrderEntryFolder,
            Title = loc.key(Values.ModifyPositionScreenTitle),
            TemplateName = Values.ModifyPositionScreenTemplate,
            WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
            {
                HeaderVisible = true,
                WindowDefaultPositionType = NativeWindowDefaultPositionType.ScreenCenter,
            },
        };

    private protected override OrderEntryModel? GetOrderEntryData(PluginParameters? parameters = null)
    {
        // With no parameters or no position under the key, a fresh model with default request
        // parameters is returned instead of null, and the base data is not built.
        if (parameters is null || !parameters.TryGetValue(Values.PositionParamKey, out Position position))
            return new OrderEntryModel
            {
                OrderParameters = new PlaceOrderRequestParameters(),
            };

        // The base data is filled first so that the stop-loss and take-profit set below overwrite
        // whatever it put there.
        OrderEntryModel data = base.GetOrderEntryData(parameters);

        Order? sl = position.StopLoss;
        Order? tp = position.TakeProfit;

        if (sl is not null)
        {
            if (sl.OrderType?.Behavior == OrderTypeBehavior.TrailingStop)
            {
                // A trailing stop is kept as a distance in ticks between its trigger price and the
                // current price rather than as a price; the argument order swaps with the position
                // side.
                double ticks = position.Side == Side.Buy
                    ? position.Symbol.CalculateTicks(sl.TriggerPrice, position.CurrentPrice)
                    : position.Symbol.CalculateTicks(position.CurrentPrice, sl.TriggerPrice);

                // The tick count is stored with the offset measurement, so it stays relative to
                // the price instead of fixed.
                data.OrderParameters.StopLoss = SlTpHolder.CreateSL(ticks, PriceMeasurement.Offset, true);
            }
            else
            {
                // A stop or stop-limit stop-loss is shown by its trigger price; any other stop-loss type
                // uses its order price.
                data.OrderParameters.StopLoss = SlTpHolder.CreateSL(sl.OrderType?.Behavior is OrderTypeBehavior.StopLimit or OrderTypeBehavior.Stop ? sl.TriggerPrice : sl.Price);
            }
        }

        if (tp is not null)
        {
            // The take-profit always uses its order price, whatever its order type.
            data.OrderParameters.TakeProfit = SlTpHolder.CreateTP(tp.Price);
        }

        return data;
    }
}
