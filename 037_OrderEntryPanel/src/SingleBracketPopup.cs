namespace OrderEntryPanel;

using System.Drawing;

using OrderEntryPanel.ViewControllers.Brackets.Single;
using OrderEntryPanel.ViewControllers.Brackets.Single.Behaviors;
using OrderEntryPanel.ViewControllers.Brackets.Single.BracketViewController;
using OrderEntryPanel.ViewModels;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.OrderEntry;

/// <summary>
/// Small popup editing take-profit and stop-loss offsets of a bracket, bound to a view supplied by
/// its opener.
/// </summary>
public class SingleBracketPopup : Plugin
{
	private BindableView? bindingView;
	private BracketViewController? view;

	public static new PluginInfo GetInfo()
		=> new PluginInfo()
		{
			Name = Texts.SingleBracketsTitle,
			FolderName = Consts.SingleBracketFolderName,
			TemplateName = Consts.SingleBracketTemplateName,
			WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
			{
				WindowBehavior = NativeWindowBehavior.Popup,
				ResizeMode = NativeResizeMode.NoResize,
				WindowDefaultPositionType = NativeWindowDefaultPositionType.AbsoluteCenter,
				WindowDefaultSizeType = NativeWindowDefaultSizeType.Custom,
				ShowInTaskbar = false,
			},
		};

	public override Size DefaultSize => new Size(158, 118);

	public override void Populate(PluginParameters? args = default)
	{
		base.Populate(args);

		// Missing arguments, behavior or binding view leave the popup empty with no controller
		// created; Dispose copes with that through the null checks.
		if (args is null)
		{
			return;
		}

		if (!args.TryGetValue(InitParam.BracketBehavior, out IBracketBehavior behavior))
		{
			return;
		}

		// The opener hands itself: the SL/TP button, bound like a view to the order entry's view model.
		if (!args.TryGetValue(InitParam.BindingView, out BracketButtonViewController button))
		{
			return;
		}

		this.bindingView = button;

		this.view = new BracketViewController(
			browser: this.Window.Browser,
			elementId: Consts.SingleBracket,
			behavior: behavior);

		this.view.Initialize();

		// Each binding applies its value at once, so the controller shows current values before it
		// is populated and localized. The field shows in the single-bracket mode, as the order entry's own do.
		this.bindingView.Bind(this.view, nameof(this.view.Show), "BracketsMode")
			.WithConvertor(new BracketsModeConverter(BracketsMode.TakeProfitStopLoss))
			.ApplyValue();

		this.bindingView.Bind(this.view, "symbol")
			.ApplyValue();

		this.bindingView.Bind(this.view, "account")
			.ApplyValue();

		this.bindingView.Bind(this.view, "orderType")
			.ApplyValue();

		// The bracket is the button's (its behavior's side of the order's brackets): an edit here is the button's.
		this.bindingView.Bind(this.view, nameof(this.view.Bracket), button, nameof(button.Bracket))
			.WithPredicate(e => e != this.view || this.view.Visible)
			.ApplyValue();

		// Side and quantity are read out of the order's parameters by setting name.
		this.bindingView.Bind(this.view, nameof(this.view.Side), "additionalParameters")
			.WithConvertor(new ComboBindingConverter<Side>(nameof(OrderRequestParameters.Side)))
			.ApplyValue();

		this.bindingView.Bind(this.view, nameof(this.view.Quantity), "additionalParameters")
			.WithConvertor(new ComboBindingConverter<double>(nameof(OrderRequestParameters.Quantity)))
			.ApplyValue();

		this.view.Populate();

		this.view.Localize();
	}

	public override void Dispose()
	{
		base.Dispose();

		// Bindings are removed before the controller is disposed so no update reaches a disposed
		// controller.
		this.bindingView?.Unbind(this.view);

		this.view?.Dispose();
	}
}
