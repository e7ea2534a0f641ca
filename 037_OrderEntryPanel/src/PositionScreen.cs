/*
 * Opens an order entry screen for an existing position passed in through the plugin parameters.
 * GetOrderEntryData reads the position, stores it on the shared orderEntryModel and builds order
 * parameters from its symbol and account. Populate and UpdateSettings both let the base class run
 * first, then set the quantity-in-lots display flag again.
 */
namespace OrderEntryPanel;

using System.Drawing;

using OrderEntryPanel.ViewModels;
using OrderEntryPanel.Views;

using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.OrderEntry;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;

public class PositionScreen<TViewModel, TView>
	: OrderEntry<TViewModel, TView>
	where TViewModel : IPositionViewModel, new()
	where TView : IPositionView, new()
{
	public override Size DefaultSize
		=> new Size(339, 716);

	public override void Initialize()
	{
		base.Initialize();

		// The plugin window is handed to the model only after the base class has initialized.
		this.orderEntryModel.Window = this.Window;
	}

	public override void Populate(PluginParameters? args = default)
	{
		base.Populate(args);

		this.orderEntry.DisplayQuantityInLots = GetDisplayQuantityInLots();
	}

	public override void UpdateSettings()
	{
		base.UpdateSettings();

		this.orderEntry.DisplayQuantityInLots = GetDisplayQuantityInLots();
	}

	private protected override OrderEntryModel GetOrderEntryData(PluginParameters? e = default)
	{
		// If the parameters are missing or hold no Position under this key, an empty request is
		// returned and orderEntryModel.Position is left unchanged.
		if (e is null || !e.TryGetValue(Values.PositionParamKey, out Position p))
		{
			return new OrderEntryModel()
			{
				OrderParameters = new PlaceOrderRequestParameters(),
			};
		}

		this.orderEntryModel.Position = p;

		return new OrderEntryModel()
		{
			OrderParameters = new PlaceOrderRequestParameters()
			{
				Symbol = p.Symbol,
				Account = p.Account,
			},
		};
	}
}
