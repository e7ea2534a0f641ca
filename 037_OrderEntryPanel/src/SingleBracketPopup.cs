namespace OrderEntryPanel;

using System.Drawing;

using OrderEntryPanel.ViewControllers.Brackets.Single.Behaviors;
using OrderEntryPanel.ViewControllers.Brackets.Single.BracketViewController;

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

		if (!args.TryGetValue(InitParam.BindingView, out this.bindingView))
		{
			return;
		}

		this.view = new BracketViewController(
			owner: this.Window.Browser,
			name: Consts.SingleBracket,
			behavior: behavior);

		this.view.Initialize();

		// Each binding applies its value at once, so the controller shows current values before it
		// is populated and localized.
		this.bindingView.Bind(this.view, nameof(this.view.BracketOrderStatus), nameof(this.view.BindTo))
			.WithConvertor(new BracketModeToBracketOrderStatusConvertor(BracketsMode.Activator))
			.ApplyValue();

		this.bindingView.Bind(this.view, nameof(this.view.OrderParameters))
			.ApplyValue();

		this.bindingView.Bind(this.view, nameof(this.view.SymphonyProduct))
			.ApplyValue();

		this.bindingView.Bind(this.view, nameof(this.view.BindTo), behavior.BindTo)
			.WithConvertor(new EntityToBoolConvertor())
			.WithPredicate(e => e != this.view || this.view.Visible)
			.ApplyValue();

		// Side and the three offsets are read out of the bound order parameters by property name.
		this.bindingView.Bind(this.view, nameof(this.view.Side), nameof(view.OrderParameters))
			.WithConvertor(new OrderParametersConvertor<Side>(nameof(OrderRequestParameters.Side)))
			.ApplyValue();

		this.bindingView.Bind(this.view, nameof(this.view.TakeProfitOffset), nameof(view.OrderParameters))
			.WithConvertor(new OrderParametersConvertor<double>(nameof(BracketOrderParameters.TakeProfitOffset)))
			.ApplyValue();

		this.bindingView.Bind(this.view, nameof(this.view.StopLossOffset), nameof(view.OrderParameters))
			.WithConvertor(new OrderParametersConvertor<double>(nameof(BracketOrderParameters.StopLossOffset)))
			.ApplyValue();

		this.bindingView.Bind(this.view, nameof(this.view.StopLossLimitOffset), nameof(view.OrderParameters))
			.WithConvertor(new OrderParametersConvertor<double>(nameof(BracketOrderParameters.StopLossLimitOffset)))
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
