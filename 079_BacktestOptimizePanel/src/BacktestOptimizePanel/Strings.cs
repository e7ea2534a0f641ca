/*
 * Two kinds of members, each holding its own identifier through nameof. The const strings are
 * copied by the compiler into every use and can appear in switch cases, attribute arguments and
 * other constants. The static methods return the same kind of constant text at run time but must
 * be called. Turning a const into a method, or a method into a const, changes how every use site
 * is written.
 */
namespace BacktestOptimizePanel
{
    /// <summary>
    /// The module's hidden strings (ids, names, texts). The table itself is not in the repo: each getter gives
    /// its own name.
    /// </summary>
    internal static class Strings
    {
        /// <summary>
        /// AccountParameter, AccountPluginName and AccountPluginTitle give three distinct texts,
        /// each its own identifier.
        /// </summary>
        internal static string AccountParameter() => nameof(AccountParameter);

        internal static string AccountPluginName() => nameof(AccountPluginName);

        internal static string AccountPluginTitle() => nameof(AccountPluginTitle);

        internal const string AddParameterButtonElementId = nameof(AddParameterButtonElementId);

        internal const string AddSymbolButtonElementId = nameof(AddSymbolButtonElementId);

        internal const string AopAlgorithmDropDownListElementId = nameof(AopAlgorithmDropDownListElementId);

        /// <summary>
        /// BackTestOptimizeFilename holds only its identifier, with no extension or directory.
        /// </summary>
        internal const string BackTestOptimizeFilename = nameof(BackTestOptimizeFilename);

        /// <summary>
        /// BackTestOptimizeMode and BackTestOptimizeModeOptimize differ, and the first is a prefix
        /// of the second, so a prefix test would match both.
        /// </summary>
        internal const string BackTestOptimizeMode = nameof(BackTestOptimizeMode);

        internal const string BackTestOptimizeModeOptimize = nameof(BackTestOptimizeModeOptimize);

        internal const string BackTestOptimizeView = nameof(BackTestOptimizeView);

        /// <summary>
        /// BacktestOptimizeTitle spells "Backtest" with a lower-case t, while the constants just
        /// above use "BackTest". The value follows the identifier exactly.
        /// </summary>
        internal const string BacktestOptimizeTitle = nameof(BacktestOptimizeTitle);

        internal const string BruteforceOptimizationAlgorithmName = nameof(BruteforceOptimizationAlgorithmName);

        internal const string BruteforceOptimizationAlgorithmProgressCalculated = nameof(BruteforceOptimizationAlgorithmProgressCalculated);

        internal const string BruteforceOptimizationAlgorithmProgressGeneral = nameof(BruteforceOptimizationAlgorithmProgressGeneral);

        /// <summary>
        /// Long names stay whole: the value is the entire identifier, with nothing cut short.
        /// </summary>
        internal const string BruteforceOptimizationAlgorithmSettingParallelProgressIndicatorCount = nameof(BruteforceOptimizationAlgorithmSettingParallelProgressIndicatorCount);

        /// <summary>
        /// Class holds "Class", and because it is a const it can be combined with other consts at
        /// compile time.
        /// </summary>
        internal const string Class = nameof(Class);

        /// <summary>
        /// CollapsableElementIdSuffix keeps the spelling "Collapsable" in its text.
        /// </summary>
        internal const string CollapsableElementIdSuffix = nameof(CollapsableElementIdSuffix);

        /// <summary>
        /// Methods like this one, unlike the consts, are evaluated by a call; ConnectionNamePrefix
        /// returns "ConnectionNamePrefix" every time.
        /// </summary>
        internal static string ConnectionNamePrefix() => nameof(ConnectionNamePrefix);

        /// <summary>
        /// CountSeparator returns a whole word rather than a single separator character.
        /// </summary>
        internal static string CountSeparator() => nameof(CountSeparator);

        internal static string CurrentIterationKey() => nameof(CurrentIterationKey);

        internal static string CurrentParticleKey() => nameof(CurrentParticleKey);

        internal const string CustomizableSettingsElementId = nameof(CustomizableSettingsElementId);

        internal const string DateFromFilterDateTimeFrom = nameof(DateFromFilterDateTimeFrom);

        internal const string DateFromFilterDateTimeFromElementId = nameof(DateFromFilterDateTimeFromElementId);

        internal const string DateFromFilterDateTimeToElementId = nameof(DateFromFilterDateTimeToElementId);

        /// <summary>
        /// DateRangeParameter and FromDateParameter are distinct methods with distinct texts.
        /// </summary>
        internal static string DateRangeParameter() => nameof(DateRangeParameter);

        internal const string DegreeOfParallelismNumericElementId = nameof(DegreeOfParallelismNumericElementId);

        /// <summary>
        /// Suffix constants such as DeleteParameterButtonElementIdSuffix hold the full identifier,
        /// so any text built by appending one ends with that whole word.
        /// </summary>
        internal const string DeleteParameterButtonElementIdSuffix = nameof(DeleteParameterButtonElementIdSuffix);

        internal static string FilterProviderSettingName() => nameof(FilterProviderSettingName);

        /// <summary>
        /// The FinishTargetValue trio returns three texts that share a prefix and differ in their
        /// last word: Context, Key and Text.
        /// </summary>
        internal static string FinishTargetValueContext() => nameof(FinishTargetValueContext);

        internal static string FinishTargetValueKey() => nameof(FinishTargetValueKey);

        internal static string FinishTargetValueText() => nameof(FinishTargetValueText);

        internal static string FromDateParameter() => nameof(FromDateParameter);

        internal static string HistoricalPluginName() => nameof(HistoricalPluginName);

        internal static string HistoricalPluginTitle() => nameof(HistoricalPluginTitle);

        internal static string Initializing() => nameof(Initializing);

        internal static string IterationLabel() => nameof(IterationLabel);

        /// <summary>
        /// The IterationsCount trio follows the same pattern, giving three texts that end in
        /// Context, Key and Text.
        /// </summary>
        internal static string IterationsCountContext() => nameof(IterationsCountContext);

        internal static string IterationsCountKey() => nameof(IterationsCountKey);

        internal static string IterationsCountText() => nameof(IterationsCountText);

        internal static string LasVegasLogPrefix() => nameof(LasVegasLogPrefix);

        internal static string LasVegasName() => nameof(LasVegasName);

        internal static string LasVegasTargetMax() => nameof(LasVegasTargetMax);

        /// <summary>
        /// LocalizationGroup is a const here, while the manager screen's getter of the same name is
        /// a method in another class; both give "LocalizationGroup".
        /// </summary>
        internal const string LocalizationGroup = nameof(LocalizationGroup);

        internal static string MonteCarloIterationsCurrent() => nameof(MonteCarloIterationsCurrent);

        internal static string MonteCarloLogPrefix() => nameof(MonteCarloLogPrefix);

        /// <summary>
        /// MonteCarloLogSeparator returns the word itself, not punctuation.
        /// </summary>
        internal static string MonteCarloLogSeparator() => nameof(MonteCarloLogSeparator);

        internal static string MonteCarloName() => nameof(MonteCarloName);

        /// <summary>
        /// MouseClick and MouseClickCapture differ, and the first is a prefix of the second.
        /// </summary>
        internal const string MouseClick = nameof(MouseClick);

        internal const string MouseClickCapture = nameof(MouseClickCapture);

        internal const string OptimizationAlgorithmInitialize = nameof(OptimizationAlgorithmInitialize);

        internal const string OptimizationParametersElementId = nameof(OptimizationParametersElementId);

        internal const string OptimizationSettingsElementId = nameof(OptimizationSettingsElementId);

        internal const string OptimizerParameter = nameof(OptimizerParameter);

        internal const string ParameterDropDownListElementIdSuffix = nameof(ParameterDropDownListElementIdSuffix);

        internal static string ParticleLabel() => nameof(ParticleLabel);

        /// <summary>
        /// ParticlesKey returns "ParticlesKey", in the plural, which is distinct from both
        /// ParticleLabel and CurrentParticleKey.
        /// </summary>
        internal static string ParticlesKey() => nameof(ParticlesKey);

        internal const string RunButtonElementId = nameof(RunButtonElementId);

        /// <summary>
        /// SettingsNotSupported holds no placeholder, so formatting it with arguments leaves it
        /// unchanged.
        /// </summary>
        internal static string SettingsNotSupported() => nameof(SettingsNotSupported);

        internal static string StartVisualizationText() => nameof(StartVisualizationText);

        internal static string StopVisualizationText() => nameof(StopVisualizationText);

        internal const string SymbolItemsEmptyContent = nameof(SymbolItemsEmptyContent);

        internal static string SymbolMenuContext() => nameof(SymbolMenuContext);

        internal static string SymbolParameter() => nameof(SymbolParameter);

        /// <summary>
        /// Each of the six symbol plugin pairs gives a Name text and a Title text that differ, for
        /// example "SymbolPlugin1Name" and "SymbolPlugin1Title".
        /// </summary>
        internal static string SymbolPlugin1Name() => nameof(SymbolPlugin1Name);

        internal static string SymbolPlugin1Title() => nameof(SymbolPlugin1Title);

        internal static string SymbolPlugin2Name() => nameof(SymbolPlugin2Name);

        internal static string SymbolPlugin2Title() => nameof(SymbolPlugin2Title);

        internal static string SymbolPlugin3Name() => nameof(SymbolPlugin3Name);

        internal static string SymbolPlugin3Title() => nameof(SymbolPlugin3Title);

        internal static string SymbolPlugin4Name() => nameof(SymbolPlugin4Name);

        internal static string SymbolPlugin4Title() => nameof(SymbolPlugin4Title);

        internal static string SymbolPlugin5Name() => nameof(SymbolPlugin5Name);

        internal static string SymbolPlugin5Title() => nameof(SymbolPlugin5Title);

        internal static string SymbolPlugin6Name() => nameof(SymbolPlugin6Name);

        internal static string SymbolPlugin6Title() => nameof(SymbolPlugin6Title);

        internal static string SymbolsSettingName() => nameof(SymbolsSettingName);

        internal static string TargetFunctionMaxKey() => nameof(TargetFunctionMaxKey);

        /// <summary>
        /// UseQuoteGenerationStartDateTime and UseSeparateQuoteGenerationCheckBoxElementId are
        /// distinct consts with distinct texts.
        /// </summary>
        internal const string UseQuoteGenerationStartDateTime = nameof(UseQuoteGenerationStartDateTime);

        internal const string UseSeparateQuoteGenerationCheckBoxElementId = nameof(UseSeparateQuoteGenerationCheckBoxElementId);

        internal static string VisualizationMenuContext() => nameof(VisualizationMenuContext);

        internal static string VisualizationVendorName() => nameof(VisualizationVendorName);

        internal const string WeightNumericElementIdSuffix = nameof(WeightNumericElementIdSuffix);

        /// <summary>
        /// WrongMetadataType returns its identifier, with no placeholder for a type name.
        /// </summary>
        internal static string WrongMetadataType() => nameof(WrongMetadataType);
    }
}
