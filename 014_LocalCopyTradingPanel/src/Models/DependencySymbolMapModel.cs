/*
 * Bindable table row for one symbol under a parent SymbolMapModel, which is set once through init.
 * Enabled, Symbol and IsLoading raise change notifications through SetValue so the bound table can
 * refresh the row.
 */
namespace LocalCopyTradingPanel.Models;

using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.Table.Abstractions;

public class DependencySymbolMapModel : BindableEntity, ITableDataObject
{
	private readonly SymbolMapModel parentSymbolMap;
	private bool enabled;
	private Symbol symbol;
	private bool isLoading;

	public SymbolMapModel ParentSymbolMap
	{
		get
		{
			return parentSymbolMap;
		}
		init
		{
			parentSymbolMap = value;
		}
	}

	[Bindable("enabled")]
	public bool Enabled
	{
		get
		{
			return enabled;
		}
		set
		{
			SetValue(ref enabled, value);
		}
	}

	[Bindable("symbol")]
	public Symbol Symbol
	{
		get
		{
			return symbol;
		}
		set
		{
			SetValue(ref symbol, value);
		}
	}

	[Bindable("isLoading")]
	public bool IsLoading
	{
		get
		{
			return isLoading;
		}
		set
		{
			SetValue(ref isLoading, value);
		}
	}

	public override string ToString()
	{
		return $"{Enabled}, {Symbol}";
	}
}
