namespace LocalCopyTradingPanel
{
    /// <summary>
    /// The names under which a follower row's controller and the follower's model bind each other: the [Bindable] names
    /// that the properties they name carry on both sides (the controller's selected connection binds to the model's
    /// connection id).
    /// </summary>
    internal static class Keys
    {
        public const string IsActive = "isActive";
        public const string Connections = "connections";
        public const string SelectedConnection = "connection";
        public const string ConnectionId = "connectionId";
        public const string Accounts = "accounts";
        public const string SelectedAccount = "account";
        public const string SelectedQuantityMode = Misc.LocalCopyTradingBinding.QUANTITY_MODE;
        public const string SelectedMultiplier = "multiplier";
        public const string DeleteCommand = "deleteCommand";
        // A symbols map's cells: its lead symbol, whether it (a follower's map: its own symbol) is on, which also
        // enables its controls, and the symbol that a lookup shows.
        public const string ParentSymbol = "parentSymbol";
        public const string Value = "enabled";
        public const string DataToDisplay = nameof(DataToDisplay);
    }
}
