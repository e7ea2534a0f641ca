namespace AccountDetailsPanel
{
    using AccountDetailsData;

    /// <summary>
    /// The panel's names, keys and the parts of the formula that a copied row becomes (as the account overview panel
    /// copies its cells: the platform's rule, then the connection, the item, the account, the info's key and the
    /// connection's name, joined by the platform's separator).
    /// </summary>
    internal static class Constants
    {
        public const string ToolBarControlName = nameof(ToolBarControlName);

        /// <summary>Keys of the platform's general settings.</summary>
        public const string OpenFileKey = nameof(OpenFileKey);
        public const string DatetimeFormatKey = nameof(DatetimeFormatKey);
        public const string DataPathKey = nameof(DataPathKey);

        public const string OpenFuncElement = "=";
        public const string CloseFuncElement = "(";
        public const string CloseDateTimeElement = ")";
        public const string Separator = "[Connection]";
        public const string Item = "[Name]";
        public const string InfoNr = "<InternalName>(";
        public const string Wrapper = "\"";
        public const string NewLine = "\n";

        public const string LoggerErrorMessage = nameof(LoggerErrorMessage);

        /// <summary>The groups that the panel names itself; the others are shown without their "#NN." prefix.</summary>
        public const string General = AccountDetailsDataProvider.GeneralGroup;
        public const string Risk = nameof(Risk);
        public const string Performance = nameof(Performance);
        public const string Fees = nameof(Fees);
        public const string Prefix = "#";
        public const string Suffix = ".";

        public const string AccIndKeyAccount = nameof(AccIndKeyAccount);
        public const string AccIndKeyRisk = nameof(AccIndKeyRisk);
        public const string AccIndKeyPerformance = nameof(AccIndKeyPerformance);
        public const string AccIndKeyFees = nameof(AccIndKeyFees);
    }
}
