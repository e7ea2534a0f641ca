/*
 * Static getters that each return their own identifier through nameof, so every value is known at
 * compile time and no lookup happens at run time. ReplaySymbolItemViewController takes its
 * template name, element-id suffixes, plugin names and parameter keys from the getters named with
 * one character. None of the getters takes parameters, so no two in this class share a name, and
 * all their results differ.
 */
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

        /// <summary>
        /// Whatever a caller builds from these getters carries the identifier text itself: a line
        /// that starts with CreatingConnection() begins with the word "CreatingConnection".
        /// </summary>
        internal static string CreatingConnection() => nameof(CreatingConnection);

        internal static string DataSourceId() => nameof(DataSourceId);

        internal static string DelayFrequency() => nameof(DelayFrequency);

        internal static string EstablishingBacktestingConnection() => nameof(EstablishingBacktestingConnection);

        internal static string FirstTickTime() => nameof(FirstTickTime);

        /// <summary>
        /// From() and To() return the words "From" and "To". Because they are methods, a caller
        /// cannot use them as constant case labels.
        /// </summary>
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

        /// <summary>
        /// The CSS pieces return their names, so ColorCssPrefix() + "red" + ColorCssSuffix() gives
        /// "ColorCssPrefixredColorCssSuffix".
        /// </summary>
        internal static string ColorCssPrefix() => nameof(ColorCssPrefix);

        internal static string ColorCssSeparator() => nameof(ColorCssSeparator);

        internal static string ColorCssSuffix() => nameof(ColorCssSuffix);

        internal static string CustomPropertyKey() => nameof(CustomPropertyKey);

        /// <summary>
        /// ErrorPrefix() + "x" gives "ErrorPrefixx"; there is no separator unless the caller adds
        /// one.
        /// </summary>
        internal static string ErrorPrefix() => nameof(ErrorPrefix);

        /// <summary>
        /// The licence-rule getters return five different names, so rules compared by their text
        /// never match each other.
        /// </summary>
        internal static string ExtendedLicenceRule() => nameof(ExtendedLicenceRule);

        internal static string FourthLicenceRule() => nameof(FourthLicenceRule);

        /// <summary>
        /// Each header has an Id getter and a Text getter that return different names, so a
        /// header's element id and its shown text never coincide.
        /// </summary>
        internal static string HeaderFourId() => nameof(HeaderFourId);

        internal static string HeaderFourText() => nameof(HeaderFourText);

        internal static string HeaderOneId() => nameof(HeaderOneId);

        internal static string HeaderOneText() => nameof(HeaderOneText);

        internal static string HeaderThreeId() => nameof(HeaderThreeId);

        internal static string HeaderThreeText() => nameof(HeaderThreeText);

        internal static string HeaderTwoId() => nameof(HeaderTwoId);

        internal static string HeaderTwoText() => nameof(HeaderTwoText);

        internal static string HelpUrl() => nameof(HelpUrl);

        internal static string InfoLabelId() => nameof(InfoLabelId);

        internal static string InvalidParametersMessage() => nameof(InvalidParametersMessage);

        internal static string LicenceErrorMessage() => nameof(LicenceErrorMessage);

        internal static string LocalizationGroup() => nameof(LocalizationGroup);

        /// <summary>
        /// Ids such as this one equal their getter's name, so this id is "MaxSpeedButtonId" and
        /// differs from every other id in the class.
        /// </summary>
        internal static string MaxSpeedButtonId() => nameof(MaxSpeedButtonId);

        internal static string MaxSpeedTooltip() => nameof(MaxSpeedTooltip);

        internal static string NormalSpeedButtonId() => nameof(NormalSpeedButtonId);

        internal static string NormalSpeedTooltip() => nameof(NormalSpeedTooltip);

        internal static string PluginName() => nameof(PluginName);

        internal static string PluginShortName() => nameof(PluginShortName);

        internal static string PluginTitle() => nameof(PluginTitle);

        internal static string PrimaryLicenceRule() => nameof(PrimaryLicenceRule);

        /// <summary>
        /// A depth of 3 joined as QueueDepthPrefix() + 3 + QueueDepthSuffix() reads
        /// "QueueDepthPrefix3QueueDepthSuffix".
        /// </summary>
        internal static string QueueDepthPrefix() => nameof(QueueDepthPrefix);

        internal static string QueueDepthSuffix() => nameof(QueueDepthSuffix);

        internal static string RestartButtonId() => nameof(RestartButtonId);

        internal static string RestartConfirmation() => nameof(RestartConfirmation);

        internal static string RestartText() => nameof(RestartText);

        internal static string RestartTooltip() => nameof(RestartTooltip);

        internal static string SecondaryLicenceRule() => nameof(SecondaryLicenceRule);

        internal static string SpeedSliderId() => nameof(SpeedSliderId);

        internal static string SpeedSliderLabelId() => nameof(SpeedSliderLabelId);

        internal static string StartButtonId() => nameof(StartButtonId);

        internal static string StartText() => nameof(StartText);

        internal static string StartTooltip() => nameof(StartTooltip);

        internal static string StopButtonId() => nameof(StopButtonId);

        internal static string StopTooltip() => nameof(StopTooltip);

        internal static string ThirdLicenceRule() => nameof(ThirdLicenceRule);

        internal static string WorkingText() => nameof(WorkingText);

        /// <summary>
        /// The getters named with one character begin here. Several of them share their names, and
        /// therefore their results, with getters in h and ResourceKeys, such as 쒆 and 쓳.
        /// </summary>
        internal static string 쑼() => nameof(쑼);

        /// <summary>
        /// Suffix added to a row's ElementId to reach the element that receives the symbol and
        /// connection text.
        /// </summary>
        internal static string 쒅() => nameof(쒅);

        internal static string 쒆() => nameof(쒆);

        internal static string 쒋() => nameof(쒋);

        internal static string 쒎() => nameof(쒎);

        internal static string 쒐() => nameof(쒐);

        internal static string 쒑() => nameof(쒑);

        /// <summary>
        /// Shown in place of the connection name when no connection has the symbol's ConnectionId.
        /// </summary>
        internal static string 쒖() => nameof(쒖);

        internal static string 쒗() => nameof(쒗);

        internal static string 쒟() => nameof(쒟);

        internal static string 쒡() => nameof(쒡);

        internal static string 쒢() => nameof(쒢);

        internal static string 쒣() => nameof(쒣);

        internal static string 쒧() => nameof(쒧);

        internal static string 쒨() => nameof(쒨);

        internal static string 쒪() => nameof(쒪);

        internal static string 쒫() => nameof(쒫);

        internal static string 쒬() => nameof(쒬);

        /// <summary>
        /// ReplaySymbolItemViewController passes this to its base as the template name.
        /// </summary>
        internal static string 쒱() => nameof(쒱);

        internal static string 쒲() => nameof(쒲);

        internal static string 쒳() => nameof(쒳);

        internal static string 쒴() => nameof(쒴);

        internal static string 쒸() => nameof(쒸);

        internal static string 쒺() => nameof(쒺);

        internal static string 쒻() => nameof(쒻);

        /// <summary>
        /// Third argument of every loc._ call that builds a row's menu texts.
        /// </summary>
        internal static string 쒽() => nameof(쒽);

        internal static string 쓂() => nameof(쓂);

        /// <summary>
        /// Parameter key under which most menu items pass the Symbol.
        /// </summary>
        internal static string 쓃() => nameof(쓃);

        /// <summary>
        /// Key of the From–To range in the one menu item that passes a range.
        /// </summary>
        internal static string 쓆() => nameof(쓆);

        internal static string 쓌() => nameof(쓌);

        internal static string 쓑() => nameof(쓑);

        internal static string 쓒() => nameof(쓒);

        internal static string 쓓() => nameof(쓓);

        internal static string 쓔() => nameof(쓔);

        /// <summary>
        /// Parameter key under which the row's context menu itself is passed.
        /// </summary>
        internal static string 쓘() => nameof(쓘);

        internal static string 쓜() => nameof(쓜);

        internal static string 쓟() => nameof(쓟);

        internal static string 쓡() => nameof(쓡);

        internal static string 쓥() => nameof(쓥);

        internal static string 쓨() => nameof(쓨);

        /// <summary>
        /// Suffix of the row's menu button id.
        /// </summary>
        internal static string 쓩() => nameof(쓩);

        internal static string 쓪() => nameof(쓪);

        internal static string 쓫() => nameof(쓫);

        /// <summary>
        /// Placed between the symbol name and the connection name in a row's text.
        /// </summary>
        internal static string 쓭() => nameof(쓭);

        /// <summary>
        /// Key under which two of the menu items pass model.From.
        /// </summary>
        internal static string 쓱() => nameof(쓱);

        /// <summary>
        /// Key of the default account in the same item that passes the range.
        /// </summary>
        internal static string 쓲() => nameof(쓲);

        internal static string 쓳() => nameof(쓳);

        internal static string 쓵() => nameof(쓵);

        /// <summary>
        /// Plugin name of the command that opens a row's context menu.
        /// </summary>
        internal static string 쓶() => nameof(쓶);

        internal static string 쓷() => nameof(쓷);

        internal static string 쓹() => nameof(쓹);
    }
}
