// The plug-ins' string table: its getters are named by their callers but the table itself is not in the folder; each
// gives its own name (DESIGN.md "Hidden strings"), so that ids, keys, names and setting names stay distinct and stable.
namespace App.Text
{
    /// <summary>
    /// Static and stateless, the getters can be called in any order and from any thread, and each
    /// call returns an equal string. Renaming one changes the text it returns, so anything stored
    /// under the old text no longer matches.
    /// </summary>
    internal static class StringTable
    {
        /// <summary>
        /// One button's id, text key and tooltip key come back as three different words:
        /// "ActionsButtonId", "ActionsButtonTextKey" and "ActionsButtonTooltipKey".
        /// </summary>
        internal static string ActionsButtonId() => nameof(ActionsButtonId);

        internal static string ActionsButtonTextKey() => nameof(ActionsButtonTextKey);

        internal static string ActionsButtonTooltipKey() => nameof(ActionsButtonTooltipKey);

        internal static string AddButtonId() => nameof(AddButtonId);

        internal static string AddButtonTextKey() => nameof(AddButtonTextKey);

        internal static string AddIconButtonId() => nameof(AddIconButtonId);

        internal static string AddIconButtonTooltipKey() => nameof(AddIconButtonTooltipKey);

        internal static string ApplyButtonId() => nameof(ApplyButtonId);

        /// <summary>
        /// Returns "ApplyText", not a translated label; CancelText, FromText and the other text
        /// getters do the same.
        /// </summary>
        internal static string ApplyText() => nameof(ApplyText);

        internal static string CallbackKey() => nameof(CallbackKey);

        internal static string CallbackParam() => nameof(CallbackParam);

        internal static string CancelButtonId() => nameof(CancelButtonId);

        internal static string CancelText() => nameof(CancelText);

        /// <summary>
        /// Column names, like this one and FromColumn, SymbolColumn and ToColumn below, are their
        /// own names, so no two columns share a name.
        /// </summary>
        internal static string CountColumn() => nameof(CountColumn);

        internal static string CustomPropertyKey() => nameof(CustomPropertyKey);

        internal static string DeleteConfirmKey() => nameof(DeleteConfirmKey);

        internal static string DeleteItemText() => nameof(DeleteItemText);

        internal static string DeleteMessageBoxTitle() => nameof(DeleteMessageBoxTitle);

        internal static string DeleteTitleKey() => nameof(DeleteTitleKey);

        internal static string DialogTitleKey() => nameof(DialogTitleKey);

        internal static string DownloadElementId() => nameof(DownloadElementId);

        internal static string DownloadTextKey() => nameof(DownloadTextKey);

        internal static string EditButtonId() => nameof(EditButtonId);

        internal static string EditButtonTooltipKey() => nameof(EditButtonTooltipKey);

        internal static string EmptyElementId() => nameof(EmptyElementId);

        internal static string EmptyHintId() => nameof(EmptyHintId);

        internal static string EmptyPanelId() => nameof(EmptyPanelId);

        internal static string EmptyTextKey() => nameof(EmptyTextKey);

        /// <summary>
        /// This and StartTimeError() are the bare words "EndTimeError" and "StartTimeError", with
        /// no placeholders for values.
        /// </summary>
        internal static string EndTimeError() => nameof(EndTimeError);

        internal static string FieldsKey() => nameof(FieldsKey);

        internal static string FifthField() => nameof(FifthField);

        internal static string FileExtension() => nameof(FileExtension);

        internal static string FileFilter() => nameof(FileFilter);

        internal static string FiltrationParam() => nameof(FiltrationParam);

        internal static string FindElementId() => nameof(FindElementId);

        internal static string FindTextKey() => nameof(FindTextKey);

        /// <summary>
        /// The field getters run from First to Fifth, and the Realtime set repeats Third to Fifth.
        /// All eight return different text: ThirdField() gives "ThirdField" and
        /// RealtimeThirdField() gives "RealtimeThirdField".
        /// </summary>
        internal static string FirstField() => nameof(FirstField);

        /// <summary>
        /// FirstFlagKey(), SecondFlagKey() and RealtimeFlagKey() return three distinct keys.
        /// </summary>
        internal static string FirstFlagKey() => nameof(FirstFlagKey);

        internal static string FolderName() => nameof(FolderName);

        internal static string ForText() => nameof(ForText);

        internal static string FourthField() => nameof(FourthField);

        internal static string FromColumn() => nameof(FromColumn);

        internal static string FromText() => nameof(FromText);

        internal static string HeaderElementId() => nameof(HeaderElementId);

        internal static string HeaderTextKey() => nameof(HeaderTextKey);

        /// <summary>
        /// Returns the word "HelpUrl", not an address. It belongs to this class alone, apart from
        /// the panel getter of the same name in the Resources namespace.
        /// </summary>
        internal static string HelpUrl() => nameof(HelpUrl);

        internal static string HiddenClass() => nameof(HiddenClass);

        internal static string HistoricalSymbolKey() => nameof(HistoricalSymbolKey);

        internal static string HistoricalSymbolParam() => nameof(HistoricalSymbolParam);

        internal static string HistoryDownloadPluginName() => nameof(HistoryDownloadPluginName);

        internal static string HistoryElementId() => nameof(HistoryElementId);

        internal static string HistoryTextKey() => nameof(HistoryTextKey);

        internal static string ImportFilePluginName() => nameof(ImportFilePluginName);

        internal static string ImportFromFileKey() => nameof(ImportFromFileKey);

        internal static string ImportFromSymbolKey() => nameof(ImportFromSymbolKey);

        internal static string ImportFromSymbolTitleKey() => nameof(ImportFromSymbolTitleKey);

        /// <summary>
        /// Prefixes are whole words: putting ImportHistoryPrefix() before "x" gives
        /// "ImportHistoryPrefixx", and RealtimeImportPrefix works the same way.
        /// </summary>
        internal static string ImportHistoryPrefix() => nameof(ImportHistoryPrefix);

        internal static string ImportingDescription() => nameof(ImportingDescription);

        internal static string LoadItemKey() => nameof(LoadItemKey);

        internal static string LocalizationGroup() => nameof(LocalizationGroup);

        internal static string LocationParam() => nameof(LocationParam);

        internal static string MainParameterKey() => nameof(MainParameterKey);

        internal static string MessageBoxTitle() => nameof(MessageBoxTitle);

        internal static string OnText() => nameof(OnText);

        internal static string PluginName() => nameof(PluginName);

        internal static string PluginShortName() => nameof(PluginShortName);

        internal static string PluginTitle() => nameof(PluginTitle);

        internal static string PositionTypeParam() => nameof(PositionTypeParam);

        /// <summary>
        /// Returns "RangeSeparator", so a range joined with it holds that whole word between its
        /// ends.
        /// </summary>
        internal static string RangeSeparator() => nameof(RangeSeparator);

        internal static string RealtimeFifthField() => nameof(RealtimeFifthField);

        internal static string RealtimeFlagKey() => nameof(RealtimeFlagKey);

        internal static string RealtimeFourthField() => nameof(RealtimeFourthField);

        internal static string RealtimeImportKey() => nameof(RealtimeImportKey);

        internal static string RealtimeImportPrefix() => nameof(RealtimeImportPrefix);

        internal static string RealtimeThirdField() => nameof(RealtimeThirdField);

        internal static string ReloadConfirmKey() => nameof(ReloadConfirmKey);

        internal static string ReloadItemKey() => nameof(ReloadItemKey);

        /// <summary>
        /// Parameter names such as SearchTextParam, LocationParam and FiltrationParam are likewise
        /// their method names, unique within the class.
        /// </summary>
        internal static string SearchTextParam() => nameof(SearchTextParam);

        internal static string SecondField() => nameof(SecondField);

        internal static string SecondFlagKey() => nameof(SecondFlagKey);

        internal static string SelectSymbolButtonId() => nameof(SelectSymbolButtonId);

        internal static string SelectSymbolText() => nameof(SelectSymbolText);

        internal static string SettingsContainerId() => nameof(SettingsContainerId);

        internal static string StartTimeError() => nameof(StartTimeError);

        internal static string StatisticsEmpty() => nameof(StatisticsEmpty);

        internal static string StatisticsLoading() => nameof(StatisticsLoading);

        internal static string SymbolColumn() => nameof(SymbolColumn);

        internal static string SymbolItemTemplateId() => nameof(SymbolItemTemplateId);

        internal static string SymbolLookupPluginName() => nameof(SymbolLookupPluginName);

        internal static string SymbolViewId() => nameof(SymbolViewId);

        internal static string SymbolsContainerId() => nameof(SymbolsContainerId);

        internal static string SymbolsPanelId() => nameof(SymbolsPanelId);

        internal static string TableControlId() => nameof(TableControlId);

        internal static string TableHeaderId() => nameof(TableHeaderId);

        internal static string TableHeaderValue() => nameof(TableHeaderValue);

        internal static string TemplateName() => nameof(TemplateName);

        internal static string ThirdField() => nameof(ThirdField);

        internal static string ToColumn() => nameof(ToColumn);

        internal static string ValidationKey() => nameof(ValidationKey);

        internal static string VisibleClass() => nameof(VisibleClass);

        /// <summary>
        /// Lower-case getters keep their case, so action() returns "action" and click() returns
        /// "click". Case-sensitive comparisons need that exact spelling.
        /// </summary>
        internal static string action() => nameof(action);

        internal static string active() => nameof(active);

        internal static string activeClass() => nameof(activeClass);

        internal static string click() => nameof(click);

        /// <summary>
        /// Returns the word "colon", not the character; separator() and hashSign() likewise return
        /// their own names.
        /// </summary>
        internal static string colon() => nameof(colon);

        internal static string description() => nameof(description);

        internal static string hasItems() => nameof(hasItems);

        internal static string hashSign() => nameof(hashSign);

        internal static string loaded() => nameof(loaded);

        internal static string location() => nameof(location);

        internal static string processing() => nameof(processing);

        /// <summary>
        /// progressFormat() has no format items, so string.Format with it returns "progressFormat"
        /// whatever arguments follow.
        /// </summary>
        internal static string progressFormat() => nameof(progressFormat);

        internal static string removeSymbol() => nameof(removeSymbol);

        internal static string removeSymbolContext() => nameof(removeSymbolContext);

        internal static string separator() => nameof(separator);

        internal static string state() => nameof(state);

        internal static string stateContext() => nameof(stateContext);

        internal static string stopTask() => nameof(stopTask);

        /// <summary>
        /// Returns "symbolManagerPluginGUID", a plain name that is not in GUID form.
        /// </summary>
        internal static string symbolManagerPluginGUID() => nameof(symbolManagerPluginGUID);

        internal static string symbolStatusStyle() => nameof(symbolStatusStyle);

        internal static string symbolTaskTemplate() => nameof(symbolTaskTemplate);

        internal static string symbolTasksId() => nameof(symbolTasksId);

        internal static string title() => nameof(title);

        /// <summary>
        /// Returns the non-null word "undefined".
        /// </summary>
        internal static string undefined() => nameof(undefined);

        /// <summary>
        /// The getters from here down have one- or two-character names. Each returns exactly that
        /// name as a string, and, like the rest, no two return the same text.
        /// </summary>
        internal static string 쑿() => nameof(쑿);

        internal static string 쒂() => nameof(쒂);

        internal static string 쒃() => nameof(쒃);

        internal static string 쒈() => nameof(쒈);

        internal static string 쒒() => nameof(쒒);

        internal static string 쒔() => nameof(쒔);

        internal static string 쒕() => nameof(쒕);

        internal static string 쒘() => nameof(쒘);

        internal static string 쒚() => nameof(쒚);

        internal static string 쒛() => nameof(쒛);

        internal static string 쒝() => nameof(쒝);

        internal static string 쒞() => nameof(쒞);

        internal static string 쒠() => nameof(쒠);

        internal static string 쒩() => nameof(쒩);

        internal static string 쒭() => nameof(쒭);

        internal static string 쒯() => nameof(쒯);

        internal static string 쒰() => nameof(쒰);

        internal static string 쒶() => nameof(쒶);

        internal static string 쒼() => nameof(쒼);

        internal static string 쒾() => nameof(쒾);

        internal static string 쓁() => nameof(쓁);

        internal static string 쓅() => nameof(쓅);

        internal static string 쓇() => nameof(쓇);

        internal static string 쓉() => nameof(쓉);

        internal static string 쓊() => nameof(쓊);

        internal static string 쓋() => nameof(쓋);

        internal static string 쓕() => nameof(쓕);

        internal static string 쓙() => nameof(쓙);

        /// <summary>
        /// This one and the next nine share their first character and differ in the second, so a
        /// match on that first character alone would find all ten.
        /// </summary>
        internal static string 쓢쑻() => nameof(쓢쑻);

        internal static string 쓢쒁() => nameof(쓢쒁);

        internal static string 쓢쒇() => nameof(쓢쒇);

        internal static string 쓢쒤() => nameof(쓢쒤);

        internal static string 쓢쒵() => nameof(쓢쒵);

        internal static string 쓢쓀() => nameof(쓢쓀);

        internal static string 쓢쓠() => nameof(쓢쓠);

        internal static string 쓢쓢() => nameof(쓢쓢);

        internal static string 쓢쓴() => nameof(쓢쓴);

        internal static string 쓢쓺() => nameof(쓢쓺);

        /// <summary>
        /// The single-character getters from here to the end each return one character, and none
        /// equals the first character shared by the ten two-character getters above.
        /// </summary>
        internal static string 쓣() => nameof(쓣);

        internal static string 쓦() => nameof(쓦);

        internal static string 쓬() => nameof(쓬);

        /// <summary>
        /// Like every getter here, it takes no arguments and reads no state, so repeated calls
        /// return equal strings.
        /// </summary>
        internal static string 쓰() => nameof(쓰);
    }
}
