/*
 * Base for order entry panels that keep symbol, account and order parameters in step with linked
 * panels. Initialize sets up the folder, window, title and symbols mapping service, then calls
 * InitInternal, which registers linking for three scopes; subclasses can replace it. Property
 * changes on the shared orderEntryModel are sent out through PublishLinking according to the
 * property name. Incoming order parameters come in through SetLinkingArgument. Drag and drop
 * accepts objects that expose a current symbol or account.
 */
namespace OrderEntryPanel;

using System;
using System.Collections.Generic;

using OrderEntryPanel.ViewModels;
using OrderEntryPanel.Views;

using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.OrderEntry;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.EventArgs;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;
using TradingPlatform.PresentationLayer.Plugins.Services.SymbolsMapping;

public abstract class RegularOrderEntryPanel<TViewModel, TView>
	: OrderEntryPanel<TViewModel, TView>
	, ISymbolsMappingDependency
	, ILinkable
	where TViewModel : RegularOrderEntryViewModel, new()
	where TView : RegularOrderEntryView, new()
{
	private protected virtual bool IsOrderParametersLinkingAllowed
		=> true;

	public override void Initialize()
	{
		base.Initialize();

		this.orderEntry.PluginFolder = this.PluginInfo.FolderName;
		this.orderEntryModel.Window = this.Window;
		this.CustomPluginTitle = new SymbolInPluginTitle(this);
		this.RegisterService<SymbolsMappingPluginService>();

		this.InitInternal();
	}

	private protected virtual void InitInternal()
	{
		this.RegisterService<LinkingPluginService>(x =>
		{
			x.AllowedScopes =
			[
				LinkingScope.Symbol,
				LinkingScope.Account,
				LinkingScope.OrderParameters,
			];
		});
	}

	private protected override void PopulateOrderEntry(PluginParameters? e = default)
	{
		base.PopulateOrderEntry(e);
		// SaveAction is replaced only when the parameters carry an Action<OrderEntryModel> under
		// this key; otherwise the current one stays.
		if (e is null || !e.TryGetValue(InitParam.SaveAction, out Action<OrderEntryModel> sA))
		{
			return;
		}

		this.orderEntryModel.SaveAction = sA;
	}

	public override void Localize()
	{
		// The title is refreshed before the base class localizes.
		this.UpdateTitle();
		base.Localize();
	}

	private protected override void OnOrderEntryModelPropertyChanged(string? propertyName)
	{
		base.OnOrderEntryModelPropertyChanged(propertyName);

		// Only these three property names are published; every other change reaches only the base
		// handler.
		if (propertyName == nameof(OrderEntryModel.Symbol))
		{
			this.PublishSymbol();
		}
		else if (propertyName == nameof(OrderEntryModel.Account))
		{
			this.PublishAccount();
		}
		else if (propertyName == nameof(OrderEntryModel.OrderParameters))
		{
			this.PublishParams();
		}
	}

	private void PublishSymbol()
	{
		// A symbol change refreshes the title before the symbol goes out to linked panels.
		this.UpdateTitle();
		this.PublishLinking(LinkingScope.Symbol, this.CurrentSymbol);
	}

	private void PublishAccount()
	{
		this.PublishLinking(LinkingScope.Account, this.CurrentAccount);
	}

	private void PublishParams()
	{
		if (!this.IsOrderParametersLinkingAllowed)
		{
			return;
		}

		this.PublishLinking(LinkingScope.OrderParameters, this.GetLinkingArgument());
	}

	public override void OnDragDrop(NativeDragEventArgs ev)
	{
		if (ev.Data is null)
		{
			return;
		}

		// Each dropped object is checked against both interfaces, so one object can set both
		// symbol and account. When several objects are dropped, the last one with a non-null value
		// wins.
		foreach (object obj in (object[])ev.Data)
		{
			if (obj is ICurrentSymbol symbol && symbol.CurrentSymbol is not null)
			{
				this.CurrentSymbol = symbol.CurrentSymbol;
			}

			if (obj is ICurrentAccount account && account.CurrentAccount is not null)
			{
				this.CurrentAccount = account.CurrentAccount;
			}
		}
	}

	protected override List<Type> DragDropSupportedTypes
	{
		get
		{
			// The base list is extended so that objects with a current symbol or account are
			// accepted as drop data.
			List<Type> types = base.DragDropSupportedTypes;
			types.Add(typeof(ICurrentSymbol));
			types.Add(typeof(ICurrentAccount));
			return types;
		}
	}

	public void UpdateSymbols(params Symbol[] symbols)
	{
		// Any symbols-mapping update only redraws the title.
		this.UpdateTitle();
	}

	/// <inheritdoc cref="LinkingPluginService.LinkingState"/>
	public LinkingState LinkingState
		=> this.GetService<LinkingPluginService>().LinkingState;

	/// <inheritdoc cref="LinkingPluginService.LinkingStateChanged"/>
	public event EventHandler<LinkingEntityEventArgs> LinkingStateChanged
	{
		// Handlers are attached to the registered linking service's event, which is looked up on
		// each add or remove.
		add => this.GetService<LinkingPluginService>().LinkingStateChanged += value;
		remove => this.GetService<LinkingPluginService>().LinkingStateChanged -= value;
	}

	private protected override OrderEntryLinkingArgument GetLinkingArgument()
	{
		OrderEntryLinkingArgument args = base.GetLinkingArgument();

		// The order type is added to the base argument so that linked panels receive it too.
		args.OrderType = this.orderEntryModel.OrderType;

		return args;
	}

	private protected override void SetLinkingArgument(OrderEntryLinkingArgument e)
	{
		if (!this.IsOrderParametersLinkingAllowed)
		{
			return;
		}

		// A null order type in an incoming argument keeps the panel's current order type.
		if (e.OrderType is not null)
		{
			this.orderEntryModel.OrderType = e.OrderType;
		}

		base.SetLinkingArgument(e);
	}
}
