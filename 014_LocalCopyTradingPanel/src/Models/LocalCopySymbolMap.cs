/*
 * Persisted pairing of a parent and a child symbol with an enabled flag. The Settings getter
 * writes the three values as static-visibility items, and the setter reads them back, keeping the
 * current value for any item the list lacks. After loading, UpdateSymbols swaps each non-null
 * symbol for the instance Core.Instance.GetSymbol returns for its CreateInfo(), and Clone copies
 * all three fields.
 */
namespace LocalCopyTradingPanel.Models;

using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

public class LocalCopySymbolMap : ICustomizable, ICloneable
{
	private bool enabled;
	private Symbol parentSymbol;
	private Symbol childSymbol;

	public bool Enabled
	{
		get
		{
			return enabled;
		}
		set
		{
			enabled = value;
		}
	}

	public Symbol ParentSymbol
	{
		get
		{
			return parentSymbol;
		}
		set
		{
			parentSymbol = value;
		}
	}

	public Symbol ChildSymbol
	{
		get
		{
			return childSymbol;
		}
		set
		{
			childSymbol = value;
		}
	}

	public LocalCopySymbolMap()
	{
	}

	public IList<SettingItem> Settings
	{
		get
		{
			List<SettingItem> settings = new List<SettingItem>();
			SettingItemBoolean enabledItem = new SettingItemBoolean(a.bd.쒷(), Enabled);
			enabledItem.VisibilityMode = VisibilityMode.Static;
			settings.Add(enabledItem);
			SettingItemSymbol parentSymbolItem = new SettingItemSymbol(a.bd.쓢쑿(), ParentSymbol);
			parentSymbolItem.VisibilityMode = VisibilityMode.Static;
			settings.Add(parentSymbolItem);
			SettingItemSymbol childSymbolItem = new SettingItemSymbol(a.bd.쓢쓦(), ChildSymbol);
			childSymbolItem.VisibilityMode = VisibilityMode.Static;
			settings.Add(childSymbolItem);
			return settings;
		}
		set
		{
			Enabled = value.GetValueOrDefault(Enabled, new string[1] { a.bd.쒷() });
			ParentSymbol = value.GetValueOrDefault(ParentSymbol, new string[1] { a.bd.쓢쑿() });
			ChildSymbol = value.GetValueOrDefault(ChildSymbol, new string[1] { a.bd.쓢쓦() });
		}
	}

	public void UpdateSymbols()
	{
		// Null symbols are skipped, so an unset side stays null.
		if (ParentSymbol != null)
		{
			ParentSymbol = Core.Instance.GetSymbol(ParentSymbol.CreateInfo());
		}
		if (ChildSymbol != null)
		{
			ChildSymbol = Core.Instance.GetSymbol(ChildSymbol.CreateInfo());
		}
	}

	/// <summary>
	/// Copies references, so the clone shares the same Symbol objects as its source; only the map
	/// object itself is new.
	/// </summary>
	private LocalCopySymbolMap(LocalCopySymbolMap source)
	{
		Enabled = source.Enabled;
		ParentSymbol = source.ParentSymbol;
		ChildSymbol = source.ChildSymbol;
	}

	public object Clone()
	{
		return new LocalCopySymbolMap(this);
	}
}
