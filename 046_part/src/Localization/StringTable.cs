namespace Localization
{
    /// <summary>
    /// The module's hidden strings (setting and connection names, log lines, folder names). The table itself
    /// is not in the repo: each getter gives its own name.
    /// </summary>
    internal static class StringTable
    {
        internal static string BacktestingCache() => nameof(BacktestingCache);

        internal static string BacktestingSubfolder() => nameof(BacktestingSubfolder);

        internal static string ConnectionHistoryPlayerSpeed() => nameof(ConnectionHistoryPlayerSpeed);

        internal static string CreatingConnection() => nameof(CreatingConnection);

        internal static string DataSourceId() => nameof(DataSourceId);

        internal static string DelayFrequency() => nameof(DelayFrequency);

        internal static string EstablishingBacktestingConnection() => nameof(EstablishingBacktestingConnection);

        internal static string FirstTickTime() => nameof(FirstTickTime);

        internal static string From() => nameof(From);

        internal static string HistoryPlayerSpeed() => nameof(HistoryPlayerSpeed);

        internal static string LocatingOrCachingDataForSimulation() => nameof(LocatingOrCachingDataForSimulation);

        internal static string MarketReplay() => nameof(MarketReplay);

        internal static string MarketReplayGroupName() => nameof(MarketReplayGroupName);

        internal static string RemovingConnection() => nameof(RemovingConnection);

        internal static string SettingsContext() => nameof(SettingsContext);

        internal static string SimulatedAccounts() => nameof(SimulatedAccounts);

        internal static string SimulatedSymbols() => nameof(SimulatedSymbols);

        internal static string SnapshotData() => nameof(SnapshotData);

        internal static string StepDelay() => nameof(StepDelay);

        internal static string Symbols() => nameof(Symbols);

        internal static string TickSpeedFake() => nameof(TickSpeedFake);

        internal static string To() => nameof(To);

        internal static string UpdatingConnectionSettingsSnapshotAndSymbolsInfo() => nameof(UpdatingConnectionSettingsSnapshotAndSymbolsInfo);

        internal static string UpdatingConnectionSettingsSpeed() => nameof(UpdatingConnectionSettingsSpeed);
    }
}
