/*
 * Position screen for converting a position to another product. Populate takes the product name
 * from the plugin parameters and stores it on the model. Localize then builds the window title
 * from that product.
 */
namespace OrderEntryPanel;

using OrderEntryPanel.ViewModels.ModifyScreens;
using OrderEntryPanel.Views.ModifyScreens;

using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

public class SymphonyConvertPositionScreen : PositionScreen<
	SymphonyConvertPositionViewModel,
	SymphonyConvertPositionScreenView>
{
	public static new PluginInfo GetInfo()
		=> new PluginInfo()
		{
			Name = Texts.SymphonyConvertPositionScreenTitle,
			FolderName = Consts.SingleOrderEntryFolderName,
			Title = Texts.SymphonyConvertQuestionScreenTitle,
			TemplateName = Consts.SymphonyConvertPositionScreenTemplateName,
			WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
			{
				HeaderVisible = true,
				WindowDefaultPositionType = NativeWindowDefaultPositionType.BottomLeft,
			},
		};

	public override void Localize()
	{
		base.Localize();

		// The localization key is ConvertQuestion_Title joined with the product, with a plural
		// form. It is set after base.Localize, so it replaces any title the base class set.
		this.Window.Title = loc._(Texts.ConvertQuestion_Title + this.orderEntryModel.Product, pluralForm: Texts.ConvertQuestion_Titles);
	}

	public override void Populate(PluginParameters? args = default)
	{
		base.Populate(args);

		// The product is set only when the parameter is a string; otherwise the model keeps its
		// current product.
		if (args?.GetParam(Consts.ProductParamName) is string product)
		{
			this.orderEntryModel.Product = product;
		}
	}
}
