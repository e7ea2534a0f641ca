namespace LocalCopyTradingPanel
{
    /// <summary>
    /// The html ids of a follower row's template and of its controls, and of a symbols map cell's controls (after the row's id): each gives its own name.
    /// </summary>
    internal static class Components
    {
        public const string LocalCopyTradingDependencyView = nameof(LocalCopyTradingDependencyView);
        public const string CheckBoxIsActive = nameof(CheckBoxIsActive);
        public const string DropdownConnections = nameof(DropdownConnections);
        public const string DropdownAccounts = nameof(DropdownAccounts);
        public const string DropdownQuantityMode = nameof(DropdownQuantityMode);
        public const string NumericMultiplier = nameof(NumericMultiplier);
        public const string ButtonRemove = nameof(ButtonRemove);
        public const string CheckBoxUseOwnSymbol = nameof(CheckBoxUseOwnSymbol);
        public const string SymbolLookup = nameof(SymbolLookup);
        public const string RemoveButton = nameof(RemoveButton);
    }
}
