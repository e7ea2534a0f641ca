/*
 * Holds one futures root on one exchange and connection, plus its list of expiry items: real
 * contracts loaded from the connection and user-added custom items. Reload starts a background
 * load only after Invalidate has been called; the constructor also starts the item invalid. The
 * load keeps the custom items, rebuilds the real ones, swaps in a new sorted list and raises
 * OnRootChanged. CustomSpotSymbol is pushed into every item, both when it is set and as items are
 * created. Dispose cancels any running load and disposes the items.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;

namespace ForwardCurvePanel.BusinessObjects
{
	internal sealed partial class ForwardCurveRootItem : IDisposable
	{
		public string Root
		{
			get
			{
				return root;
			}
			private set
			{
				root = value;
			}
		}

		public string ExchangeID
		{
			get
			{
				return exchangeId;
			}
			private set
			{
				exchangeId = value;
			}
		}

		public string ConnectionID
		{
			get
			{
				return connectionId;
			}
			private set
			{
				connectionId = value;
			}
		}

		public bool ShowFairPrice
		{
			get
			{
				return showFairPrice;
			}
			set
			{
				showFairPrice = value;
			}
		}

		/// <summary>
		/// The setter also runs from the background load after the symbol is fetched again, so
		/// existing items receive the refreshed symbol.
		/// </summary>
		public Symbol CustomSpotSymbol
		{
			get
			{
				return customSpotSymbol;
			}
			set
			{
				customSpotSymbol = value;
				foreach (ForwardCurveExpDateItem item in ExpDates)
				{
					item.SetLoadedSpot(value);
				}
			}
		}

		public List<ForwardCurveExpDateItem> ExpDates
		{
			get
			{
				return expDates;
			}
			private set
			{
				expDates = value;
			}
		}

		public event Action OnRootChanged;

		public string FullName
		{
			get
			{
				return fullName;
			}
			private set
			{
				fullName = value;
			}
		}

		public bool IsValidState
		{
			get
			{
				return !isInvalid;
			}
		}

		public bool IsReloading
		{
			get
			{
				return isReloading;
			}
			private set
			{
				isReloading = value;
			}
		}

		public int ReloadingPercent
		{
			get
			{
				return reloadingPercent;
			}
			private set
			{
				reloadingPercent = value;
			}
		}

		/// <summary>
		/// The item starts invalid so that the first Reload call triggers a load. FullName adds the
		/// connection name only when the connection is found.
		/// </summary>
		public ForwardCurveRootItem(string root, string exchangeId, string connectionId)
		{
			Root = root;
			ExchangeID = exchangeId;
			ConnectionID = connectionId;
			ExpDates = new List<ForwardCurveExpDateItem>();
			isInvalid = true;
			ShowFairPrice = true;
			Connection connection = Core.Instance.Connections[connectionId];
			if (connection != null)
			{
				FullName = Root + a.k.쓂() + connection.Name + a.k.쒽();
				return;
			}
			FullName = Root;
		}

		public void Dispose()
		{
			if (cancellationSource != null)
			{
				cancellationSource.Cancel();
			}
			foreach (ForwardCurveExpDateItem item in ExpDates)
			{
				item.Dispose();
			}
		}

		/// <summary>
		/// A copy takes the source's symbol and price, with the expiry moved one day later; for
		/// example, a source expiring on the 10th gives a custom item on the 11th. With no source,
		/// the item has no symbol, a price of 0 and the current UTC time. The list is then
		/// re-sorted by expiry date.
		/// </summary>
		public ForwardCurveExpDateItem AddCustomItem(ForwardCurveExpDateItem source)
		{
			ForwardCurveExpDateItem item;
			if (source != null)
			{
				item = new ForwardCurveExpDateItem(ForwardCurveExpDateItemType.Custom, source.Symbol, source.ExpDate.AddDays(1.0), source.Price);
			}
			else
			{
				item = new ForwardCurveExpDateItem(ForwardCurveExpDateItemType.Custom, null, Core.Instance.TimeUtils.DateTimeUtcNow, 0.0);
			}
			if (CustomSpotSymbol != null)
			{
				item.SetLoadedSpot(CustomSpotSymbol);
			}
			ExpDates.Add(item);
			SortExpDates();
			return item;
		}

		public void RemoveItem(ForwardCurveExpDateItem item)
		{
			if (item == null)
			{
				return;
			}
			ExpDates.Remove(item);
		}

		/// <summary>
		/// Replaces the list with a new sorted list, so any caller still holding the old list keeps
		/// the unsorted items.
		/// </summary>
		public void SortExpDates()
		{
			ExpDates = (from item in ExpDates
						orderby item.ExpDate
						select item).ToList<ForwardCurveExpDateItem>();
		}

		/// <summary>
		/// Runs only after Invalidate. It needs a connected connection, or an earlier successful
		/// start, before it loads. Any running load is cancelled first. isInvalid is cleared at
		/// once, so repeated calls start no further loads until the next Invalidate. count caps how
		/// many contracts are kept.
		/// </summary>
		public void Reload(int count)
		{
			if (isInvalid)
			{
				Connection connection = Core.Instance.Connections[ConnectionID];
				if ((connection != null && connection.State == ConnectionState.Connected) || wasLoaded)
				{
					if (cancellationSource != null)
					{
						cancellationSource.Cancel();
					}
					cancellationSource = new CancellationTokenSource();
					CancellationToken token = cancellationSource.Token;
					Task.Factory.StartNew(delegate ()
					{
						this.LoadContracts(token, count);
					}, token);
					isInvalid = false;
					wasLoaded = true;
				}
			}
		}

		public void Invalidate()
		{
			isInvalid = true;
		}

		/// <summary>
		/// Runs on the background task. Custom items are kept, real items are rebuilt, and the list
		/// is swapped only if the load was not cancelled. Errors are logged, and the progress state
		/// is always reset at the end.
		/// </summary>
		private void LoadContracts(CancellationToken token, int count)
		{
			try
			{
				IsReloading = true;
				ReloadingPercent = 0;
				List<ForwardCurveExpDateItem> newExpDates = (from item in ExpDates
								 where item.ItemType == ForwardCurveExpDateItemType.Custom
								 select item).ToList<ForwardCurveExpDateItem>();
				IList<Symbol> contracts = Core.Instance.GetFutureContracts(Root, ExchangeID, ConnectionID);
				if (contracts == null)
				{
					contracts = new List<Symbol>();
				}
				if (token.IsCancellationRequested)
				{
					return;
				}
				// Keeps only futures-forwards contracts that have an expiration date, then takes
				// the nearest count contracts by expiry.
				contracts = (from contract in contracts
						where contract.FutureContractType == FutureContractType.FuturesForwards
						where contract.ExpirationDate != DateTime.MinValue
						orderby contract.ExpirationDate
						select contract).Take(count).ToList<Symbol>();
				for (int i = 0; i < contracts.Count; i++)
				{
					contracts[i] = Core.Instance.GetSymbol(contracts[i].CreateInfo());
					if (token.IsCancellationRequested)
					{
						return;
					}
					IsReloading = true;
					// Progress is measured before the i-th fetch finishes: with 3 contracts it
					// shows 0, 33 and then 66, never 100, before finally sets it back to 0.
					ReloadingPercent = (int)((double)i / (double)contracts.Count * 100.0);
				}
				if (CustomSpotSymbol != null)
				{
					CustomSpotSymbol = Core.Instance.GetSymbol(CustomSpotSymbol.CreateInfo());
				}
				List<ForwardCurveExpDateItem> realItems = new List<ForwardCurveExpDateItem>();
				foreach (Symbol symbol in contracts)
				{
					ForwardCurveExpDateItem item = new ForwardCurveExpDateItem(ForwardCurveExpDateItemType.Real, symbol);
					if (CustomSpotSymbol != null)
					{
						item.SetLoadedSpot(CustomSpotSymbol);
					}
					realItems.Add(item);
				}
				// Each custom item takes the symbol of the first real contract, or null when none
				// loaded.
				Symbol firstContractSymbol = null;
				ForwardCurveExpDateItem firstWithSymbol = realItems.FirstOrDefault((ForwardCurveExpDateItem item) => item.Symbol != null);
				if (firstWithSymbol != null)
				{
					firstContractSymbol = firstWithSymbol.Symbol;
				}
				foreach (ForwardCurveExpDateItem customItem in newExpDates)
				{
					customItem.SetSymbol(firstContractSymbol);
				}
				newExpDates.AddRange(realItems);
				// A final cancellation check, so a load replaced by a newer Reload never
				// overwrites the list.
				if (token.IsCancellationRequested)
				{
					return;
				}
				ExpDates = newExpDates;
				SortExpDates();
				Action onRootChanged = this.OnRootChanged;
				if (onRootChanged != null)
				{
					onRootChanged();
				}
			}
			catch (Exception ex)
			{
				Core.Instance.Loggers.Log(ex, null, LoggingLevel.Error, null);
			}
			finally
			{
				IsReloading = false;
				ReloadingPercent = 0;
			}
		}

		private string root;

		private string exchangeId;

		private string connectionId;

		private bool showFairPrice;

		private bool wasLoaded;

		private Symbol customSpotSymbol;

		private List<ForwardCurveExpDateItem> expDates;

		private bool isInvalid;

		private CancellationTokenSource cancellationSource;

		private string fullName;

		private bool isReloading;

		private int reloadingPercent;
	}
}
