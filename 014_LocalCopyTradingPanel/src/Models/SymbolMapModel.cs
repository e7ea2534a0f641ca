/*
 * Bindable table row for an editable symbol map, holding parent and child symbols, an enabled flag
 * and a loading indicator, each of which notifies through SetValue. DeleteCommand is fixed by init
 * and exposed as a bindable command. ToString renders the row as the enabled state followed by the
 * parent and child symbols.
 */
namespace LocalCopyTradingPanel.Models;

using System.Windows.Input;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.Table.Abstractions;

public class SymbolMapModel : BindableEntity, ITableDataObject
{
	private Symbol parentSymbol;
	private Symbol childSymbol;
	private bool enabled;
	private bool isLoading;
	private readonly ICommand deleteCommand;

	[Bindable("parentSymbol")]
	public Symbol ParentSymbol
	{
		get
		{
			return parentSymbol;
		}
		set
		{
			SetValue(ref parentSymbol, value);
		}
	}

	[Bindable("childSymbol")]
	public Symbol ChildSymbol
	{
		get
		{
			return childSymbol;
		}
		set
		{
			SetValue(ref childSymbol, value);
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

	[Bindable("deleteCommand")]
	public ICommand DeleteCommand
	{
		get
		{
			return deleteCommand;
		}
		init
		{
			deleteCommand = value;
		}
	}

	public override string ToString()
	{
		return $"{Enabled}, {ParentSymbol} - {ChildSymbol}";
	}
}
