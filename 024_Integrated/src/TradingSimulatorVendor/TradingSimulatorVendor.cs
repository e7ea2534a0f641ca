/*
 * Extends the emulator-based vendor with external quotes. It adds saved account state, per-symbol
 * fees and a map of extra symbols that serves history, volume analysis and quote generators.
 * Connect loads the snapshot, fee calculators and symbol map from connection settings, and it
 * clears the remove-cache flag. A custom remove-cache request sets that flag. Disconnect then
 * skips saving and reports temp files for removal through RemoveTempFiles. Otherwise Disconnect
 * writes account and asset-balance messages to an XML file in the temp folder, and GetAccounts
 * later loads a file from that folder back into the data source's snapshot before the base returns
 * accounts.
 */
namespace TradingSimulatorVendor;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using AppBootstrap;
using EmulatorBasedHelper;
using EmulatorBasedHelper.CustomRequests;
using TradingEmulator.AccountInfo;
using TradingEmulator.TradingSimulationWithExternalSorce;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Serialization;
using TradingPlatform.BusinessLayer.Utils;

public sealed class TradingSimulatorVendor : TradeServerEmulatorVendorExternalQuoteGenerator
{
	const string SettingsFolderName = "Trading Simulator";
	const string AccountSaveFileName = "accountInfo.xml";
	
	/// <summary>
	/// Set true only by the remove-cache custom request and reset by a successful Connect. While
	/// true, Disconnect saves nothing, and RemoveTempFiles tells the base to delete temp files.
	/// </summary>
	bool _removeCacheFiles;
	/// <summary>
	/// Filled from the connection's additional-symbols setting. Keys are symbol ids as looked up by
	/// LoadHistory, LoadVolumeAnalysis and CreateQuoteGenerator. A repeated key overwrites the
	/// earlier value, and no shown code removes entries.
	/// </summary>
	private readonly ConcurrentDictionary<string, Symbol> _objAssetToSymbolInstrument = new();
	
	/// <summary>
	/// Runs once before the type is first used. It registers the locations of the platform core
	/// assembly and of this assembly as assembly loading paths, then checks the environment against
	/// both assemblies.
	/// </summary>
	static TradingSimulatorVendor()
	{
		PathExtensions.SetCustomAssemblyLoadingPath(typeof(Core).Assembly.Location);
		PathExtensions.SetCustomAssemblyLoadingPath(typeof(TradingSimulatorVendor).Assembly.Location);
		SignCheck.CheckEnvironment(typeof(Core).Assembly, typeof(TradingSimulatorVendor).Assembly);
	}
	
	public TradingSimulatorVendor() : base()
	{
	}
	
	protected override string VendorName => TextResources.VendorDisplayName();
	protected override bool RemoveTempFiles => _removeCacheFiles;
	
	/// <summary>
	/// Declares three connection settings. The fees setting starts as an empty list, while the
	/// additional-symbols and snapshot settings start as null until a caller supplies values.
	/// </summary>
	public static VendorMetaData GetVendorMetaData() =>
		new()
		{
			VendorName = TextResources.VendorDisplayName(),
			GetConnectionParameters = () =>
			[
				new SettingItemObject(TextResources.AdditionalSymbolsFeesKey(), new List<SymbolAdditionalParametersParameters>()),
				new SettingItemObject(TextResources.AdditionalSymbolsKey(), null),
				new SettingItemObject(TextResources.SnapshotDataKey(), null),
			]
		};
	
	public override ConnectionResult Connect(ConnectRequestParameters connectRequestParameters)
	{
		// The base connection must succeed first. On failure, none of the settings below are
		// applied.
		var connectionResult = base.Connect(connectRequestParameters);
		if (connectionResult.State != ConnectionState.Success)
			return connectionResult;
		
		// Reloads the data source only when the snapshot setting actually holds SnapshotData. A
		// null or other-typed value leaves it unchanged.
		if (connectRequestParameters.ConnectionSettings.GetItemByPath(TextResources.SnapshotDataKey())?.Value is TradingPlatform.BusinessLayer.Serialization.SnapshotData snapshot)
			dataSource.Reload(snapshot);
		
		if (connectRequestParameters.ConnectionSettings.GetItemByPath(TextResources.AdditionalSymbolsFeesKey()) is SettingItemObject additionalSymbolParameters
			&& additionalSymbolParameters.Value is IEnumerable<SymbolAdditionalParametersParameters> parameters)
		{
			// Creates one fee calculator per entry, keyed by the entry's unique id.
			foreach (var parameter in parameters)
				CreateFeeCalculator(parameter.UniqueId, parameter.Fee);
		}
		
		// Looked up by name, whereas the two settings above are looked up by path.
		if (connectRequestParameters.ConnectionSettings.GetItemByName(TextResources.AdditionalSymbolsKey()) is SettingItemObject settingObject
			&& settingObject.Value is Dictionary<string, Symbol> dictionary)
		{
			foreach (var pair in dictionary)
				_objAssetToSymbolInstrument[pair.Key] = pair.Value;
		}
		
		// A new connection starts with saving enabled, even if a remove-cache request arrived
		// during an earlier session.
		_removeCacheFiles = false;
		
		return ConnectionResult.CreateSuccess(TextResources.ConnectionMessage());
	}
	
	public override void Disconnect()
	{
		if (!_removeCacheFiles)
		{
			// Waits for the trade and order-history caches to finish saving before account state
			// is captured and the base disconnects.
			tradesCache?.WaitSaveAllData(CancellationToken.None);
			ordersHistoryCache?.WaitSaveAllData(CancellationToken.None);
			
			try
			{
				// Builds fresh account messages from every account-info calculator. The margin
				// bonus item is zeroed and reserved balances are released, so the saved state
				// carries no open reservations.
				var messages = AccountInfoCalculatorsCache.Values.SelectMany(p => p.GenerateNewAccountMsg()).ToArray();
				var accounts = messages.OfType<MessageAccount>().ToList();
				
				foreach (var accountMessage in accounts)
				{
					foreach (var item in accountMessage.AccountAdditionalInfo)
					{
						// Each additional-info item is cast to AdditionalInfoItemBasic. An item of
						// another type throws, the catch below logs it, and nothing is written.
						if (((AdditionalInfoItemBasic)item).Id == TextResources.MarginBonusInfoId())
							((AdditionalInfoItemBasic)item).Value = 0.0;
					}
				}
				
				var assetBalances = messages.OfType<MessageCryptoAssetBalances>().ToList();
				
				foreach (var assetBalance in assetBalances)
				{
					assetBalance.ReservedBalance = 0.0;
					// With nothing reserved, the whole total counts as available. For example,
					// total 10 with reserved 3 is saved as reserved 0 and available 10.
					assetBalance.AvailableBalance = assetBalance.TotalBalance;
				}
				
				var savedData = new SavedTradingSimulatorData(accounts, assetBalances);
				TradingPlatform.BusinessLayer.Serialization.Serializer.SerializeXML(Path.Combine(PathToTempFolder, TextResources.AccountInfoFileName()), new List<IXElementSerialization>() { savedData });
			}
			catch (Exception e)
			{
				// Failures are only logged, so base.Disconnect still runs.
				Core.Instance.Loggers.Log(e);
			}
		}
		
		base.Disconnect();
	}
	
	public override IList<MessageAccount> GetAccounts(CancellationToken token)
	{
		var savedAccountPath = Path.Combine(PathToTempFolder, AccountSaveFileName);
		
		if (!File.Exists(savedAccountPath))
			return base.GetAccounts(token);
		
		// Uses the first deserialized element. If the file holds no SavedTradingSimulatorData, the
		// base accounts are returned unchanged.
		var savedData = Serializer.DeserializeXML(savedAccountPath, out var version,
				element => new SavedTradingSimulatorData())
			.FirstOrDefault() as SavedTradingSimulatorData;
		
		if (savedData is null)
			return base.GetAccounts(token);
		
		var accs = dataSource.SnapshotData.AccountMessages as List<MessageAccount>;
		// The snapshot's existing account list is refilled in place rather than replaced.
		accs.Clear();
		accs.AddRange(savedData.AccountMessages);
		
		if (dataSource.SnapshotData.AssetBalances is ICollection<MessageCryptoAssetBalances> assetBalances)
		{
			assetBalances.Clear();
			
			foreach (var balance in savedData.AssetBalances)
				assetBalances.Add(balance);
		}
		
		// Reloads so the data source picks up the restored accounts and balances before the base
		// builds its result.
		dataSource.Reload(dataSource.SnapshotData);
		
		return base.GetAccounts(token);
	}
	
	/// <summary>
	/// Tells the platform not to keep a local history cache for this vendor.
	/// </summary>
	public override HistoryMetadata GetHistoryMetadata(CancellationToken cancellationToken) => new()
	{
		UseHistoryLocalCache = false
	};
	
	public override IList<IHistoryItem> LoadHistory(HistoryRequestParameters? requestParameters)
	{
		if (requestParameters is null)
			return null;
		
		// Works on a copy, so clearing SessionsContainer does not alter the caller's request.
		var copy = requestParameters.Copy;
		if (!_objAssetToSymbolInstrument.TryGetValue(copy.SymbolId, out var symbol))
		{
			// An id missing from the symbol map gives an empty history, not null.
			return new List<IHistoryItem>();
		}
		
		copy.SessionsContainer = null;
		
		return symbol.GetHistory(copy).ToList();
	}
	
	public override VendorVolumeAnalysisByPeriodResponse LoadVolumeAnalysis(VolumeAnalysisByPeriodRequestParameters requestParameters)
	{
		if (!_objAssetToSymbolInstrument.TryGetValue(requestParameters.SymbolId, out var symbol))
			return VendorVolumeAnalysisByPeriodResponse.CreateError(TextResources.SymbolNotFoundMessage());
		
		HistoryAggregation historyAggregation;
		// Tick period with multiplier 1 uses plain ticks. A tick multiplier such as 100 builds
		// 100-tick bars. Any other base period aggregates by time.
		if (requestParameters.Period.BasePeriod == BasePeriod.Tick)
		{
			if (requestParameters.Period.PeriodMultiplier == 1)
				historyAggregation = new HistoryAggregationTick(symbol.HistoryType);
			else
				historyAggregation = new HistoryAggregationTickBars(requestParameters.Period.PeriodMultiplier, symbol.HistoryType);
		}
		else
			historyAggregation = new HistoryAggregationTime(requestParameters.Period, symbol.HistoryType);
		
		var request = new HistoryRequestParameters
		{
			Symbol = symbol,
			Aggregation = historyAggregation,
			FromTime = requestParameters.FromTime,
			ToTime = requestParameters.ToTime,
			ForceReload = requestParameters.ForceReload
		};

		var loadedData = symbol.GetHistory(request);
		IList<VolumeAnalysisData> loadedResult;

		if (loadedData.Count > 0)
		{
			var calculationParameters = new VolumeAnalysisCalculationParameters();
			calculationParameters.CalculatePriceLevels = requestParameters.CalculatePriceLevels;
			calculationParameters.ForceReload = requestParameters.ForceReload;
			
			using (var progress = loadedData.CalculateVolumeProfile(calculationParameters))
			{
				// Blocks until the profile finishes or the token is cancelled. On cancellation,
				// loading is aborted and only the bars already holding volume data are collected.
				progress.Wait(requestParameters.CancellationToken);
				if (requestParameters.CancellationToken.IsCancellationRequested)
					progress.AbortLoading();
				
				loadedResult = loadedData
					.Select(p => p.VolumeAnalysisData)
					.Where(p => p != null)
					.ToList();
			}
		}
		else
		{
			loadedResult = new List<VolumeAnalysisData>();
		}

		// The reported interval is the requested range, not the range of the loaded bars.
		return VendorVolumeAnalysisByPeriodResponse.CreateSuccess(loadedResult, new Interval<DateTime>(requestParameters.FromTime, requestParameters.ToTime));
	}
	
	public override TradingOperationResult PlaceOrder(PlaceOrderRequestParameters orderRequest)
	{
		// Refused only on a non-crypto account whose currency differs from the symbol's quoting
		// currency; crypto accounts are never refused here.
		if (orderRequest.Account is not CryptoAccount && orderRequest.Symbol.QuotingCurrency.CompareTo(orderRequest.Account.AccountCurrency) != 0)
		{
			// The refusal is both pushed as a refuse deal ticket and returned to the caller.
			var refuseResult = TradingOperationResult.CreateError(orderRequest.RequestId, TextResources.NoCryptoAccountMessage());
			PushMessage(MessageDealTicket.CreateRefuseDealTicket(refuseResult.Message));
			return refuseResult;
		}
		
		return base.PlaceOrder(orderRequest);
	}
	
	public override void SendCustomRequest(RequestParameters parameters)
	{
		if (parameters is RequestParametersTradingSimulatorRemoveCache)
		{
			// Not forwarded to the base. Its only effect is the flag read by Disconnect and
			// RemoveTempFiles.
			_removeCacheFiles = true;
			return;
		}
		
		base.SendCustomRequest(parameters);
	}
	
	protected override QuoteGeneratorFromExternalSource CreateQuoteGenerator(MessageSymbol cachedInst)
	{
		// Symbols absent from the additional-symbols map get no quote generator.
		if (!_objAssetToSymbolInstrument.TryGetValue(cachedInst.Id, out var instrument))
			return null;
		
		// The generator reports quotes and order-book updates through this vendor's push
		// callbacks.
		return new Integrated.QuoteGenerator(cachedInst, instrument, PushNewMessageQuote, PushNewDom);
	}
}
