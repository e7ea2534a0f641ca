namespace LocalCopyTradingPanel
{
    /// <summary>
    /// The plug-ins' names, their parameters' keys and the settings' keys of the panel and its two screens. The screens'
    /// names and the parameters' keys are the hidden strings under which the view models open the screens and hand them
    /// the bot; the others give their own names.
    /// </summary>
    internal static class Constants
    {
        public const string LocalCopyTradingPanelGuid = nameof(LocalCopyTradingPanelGuid);
        public const string LocalCopyTradingBotScreenTemplateName = nameof(LocalCopyTradingBotScreenTemplateName);
        public const string LocalCopySymbolsMappingScreenTemplateName = nameof(LocalCopySymbolsMappingScreenTemplateName);
        public const string IsAgreementsAgreedSettingKey = nameof(IsAgreementsAgreedSettingKey);
        public const string IsDuplicateAllowedKey = nameof(IsDuplicateAllowedKey);
        public const string TitleSeparator = nameof(TitleSeparator);
        public const string LocalizationContext = nameof(LocalizationContext);
        public const string TemplateLocalCopyTradingDependencyViewPath = nameof(TemplateLocalCopyTradingDependencyViewPath);
        public const string TemplateTableRowParentSymbol = nameof(TemplateTableRowParentSymbol);
        public const string TemplateTableRowChildSymbol = nameof(TemplateTableRowChildSymbol);

        public static string LocalCopyTradingBotScreenGuid => a.bd.쓺();
        public static string LocalCopySymbolsMappingScreenGuid => a.bd.쒵();
        public static string InformationKey => a.bd.쒤();
        public static string ModeParam => a.bd.쓴();
        public static string OnSaveCallback => a.bd.쓖();
    }
}
