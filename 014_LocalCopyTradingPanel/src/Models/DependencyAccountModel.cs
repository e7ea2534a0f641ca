/*
 * Bindable row model for one account that receives copied trades, holding its connection, active
 * flag, quantity mode, multiplier and symbols mapper. Setting ConnectionId looks up the Connection
 * in Core.Instance.Connections. A changed Connection then re-resolves an already set Account
 * through Core.Instance.GetAccount, which keeps the three properties consistent along that chain.
 * Each bindable setter goes through SetValue, and its result gates the chained lookups, so they
 * run only on a real change.
 */
namespace LocalCopyTradingPanel.Models;

using System;
using global::LocalCopyTradingPanel.BusinessLayer;
using global::LocalCopyTradingPanel.BusinessLayer.SymbolsMapping;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer;
using global::LocalCopyTradingPanel.CopyTrading;

internal class DependencyAccountModel : BindableEntity
{
	private string connectionId;
	private Connection connection;
	private Account account;
	private bool isActive;
	private LocalCopyTradingQuantityMode quantityMode;
	private double quantityMultiplier;
	private readonly ICopyTradingSymbolsMapper symbolsMapper;

	[Bindable("connectionId")]
	public string ConnectionId
	{
		get
		{
			return connectionId;
		}
		set
		{
			if (SetValue(ref connectionId, value))
			{
				Connection = Core.Instance.Connections[ConnectionId];
			}
		}
	}

	[Bindable("connection")]
	public Connection Connection
	{
		get
		{
			return connection;
		}
		set
		{
			if (SetValue(ref connection, value) && Account != null)
			{
				Account = Core.Instance.GetAccount(Account?.CreateInfo());
			}
		}
	}

	[Bindable("account")]
	public Account Account
	{
		get
		{
			return account;
		}
		set
		{
			SetValue(ref account, value);
		}
	}

	[Bindable("isActive")]
	public bool IsActive
	{
		get
		{
			return isActive;
		}
		set
		{
			SetValue(ref isActive, value);
		}
	}

	[Bindable("quantityMode")]
	public LocalCopyTradingQuantityMode QuantityMode
	{
		get
		{
			return quantityMode;
		}
		set
		{
			SetValue(ref quantityMode, value);
		}
	}

	[Bindable("multiplier")]
	public double QuantityMultiplier
	{
		get
		{
			return quantityMultiplier;
		}
		set
		{
			SetValue(ref quantityMultiplier, value);
		}
	}

	public ICopyTradingSymbolsMapper SymbolsMapper
	{
		get
		{
			return symbolsMapper;
		}
	}

	/// <summary>
	/// Stores a new CopyTradingSymbolsMapper built from the given mapper instead of keeping the
	/// passed instance.
	/// </summary>
	public DependencyAccountModel(ICopyTradingSymbolsMapper symbolsMapper)
	{
		this.symbolsMapper = new CopyTradingSymbolsMapper(symbolsMapper);
	}

	/// <summary>
	/// ConnectionId is set while Account is still null, so the Connection setter skips
	/// re-resolving, and Account is then taken as given. The mapper is cloned rather than shared,
	/// and a null mapper leaves it null.
	/// </summary>
	public DependencyAccountModel(CopyTradersReversePosition accountData)
	{
		ConnectionId = accountData.ConnectionId;
		Account = accountData.Account;
		IsActive = accountData.IsActive;
		QuantityMode = accountData.QuantityMode;
		QuantityMultiplier = accountData.QuantityMultiplier;
		symbolsMapper = ((ICloneable)accountData.SymbolsMapper)?.Clone() as ICopyTradingSymbolsMapper;
	}

	public override string ToString()
	{
		return $"{Connection}, {Account.GetCurrentName()}";
	}
}
