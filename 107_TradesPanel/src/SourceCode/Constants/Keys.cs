// The trades panel's localization keys (column headers and their tooltips, the external-source panel's title): each is
// its own name, as the panel's key table is not in the repo.
namespace TradesPanel.SourceCode.Constants
{
    /// <summary>
    /// Each key is a const string equal to its own identifier, so Account holds "Account" and Fee
    /// holds "Fee". Renaming a field changes its key, and as constants the values are compiled into
    /// every use and can serve as switch labels.
    /// </summary>
    internal static class Keys
    {
        /// <summary>
        /// The value is the identifier exactly as spelled, "AccounorviFenionId", so a lookup must
        /// use this spelling.
        /// </summary>
        public const string AccounorviFenionId = nameof(AccounorviFenionId);
        public const string Account = nameof(Account);
        public const string ConnectionName = nameof(ConnectionName);
        public const string Description = nameof(Description);
        public const string ExecutionTime = nameof(ExecutionTime);
        public const string Expiry = nameof(Expiry);
        public const string Fee = nameof(Fee);
        public const string GrossPnl = nameof(GrossPnl);
        public const string Id = nameof(Id);
        /// <summary>
        /// Name is the only column key with no partner in AdditionalTradesPanelHeaderToolTips.
        /// </summary>
        public const string Name = nameof(Name);
        public const string NetPnl = nameof(NetPnl);
        public const string OrderId = nameof(OrderId);
        public const string OrderNumber = nameof(OrderNumber);
        public const string OrderType = nameof(OrderType);
        public const string PositionId = nameof(PositionId);
        public const string Price = nameof(Price);
        public const string Quantity = nameof(Quantity);
        public const string Security = nameof(Security);
        public const string Side = nameof(Side);
        public const string Strike = nameof(Strike);
        public const string SymbolName = nameof(SymbolName);
        public const string Time = nameof(Time);
        public const string UsageModeText = nameof(UsageModeText);
        /// <summary>
        /// Inside Keys, nameof(Value) and nameof(Name) refer to these fields themselves and give
        /// "Value" and "Name".
        /// </summary>
        public const string Value = nameof(Value);

        /// <summary>
        /// Each tooltip key is its column key plus "ToolTip", so FeeToolTip holds "FeeToolTip".
        /// nameof gives the simple name, so nesting adds no class prefix to the value.
        /// </summary>
        internal static class AdditionalTradesPanelHeaderToolTips
        {
            public const string AccounorviFenionIdToolTip = nameof(AccounorviFenionIdToolTip);
            public const string AccountToolTip = nameof(AccountToolTip);
            public const string ConnectionNameToolTip = nameof(ConnectionNameToolTip);
            public const string DescriptionToolTip = nameof(DescriptionToolTip);
            public const string ExecutionTimeToolTip = nameof(ExecutionTimeToolTip);
            public const string ExpiryToolTip = nameof(ExpiryToolTip);
            public const string FeeToolTip = nameof(FeeToolTip);
            public const string GrossPnlToolTip = nameof(GrossPnlToolTip);
            public const string IdToolTip = nameof(IdToolTip);
            public const string NetPnlToolTip = nameof(NetPnlToolTip);
            public const string OrderIdToolTip = nameof(OrderIdToolTip);
            public const string OrderNumberToolTip = nameof(OrderNumberToolTip);
            public const string OrderTypeToolTip = nameof(OrderTypeToolTip);
            public const string PositionIdToolTip = nameof(PositionIdToolTip);
            public const string PriceToolTip = nameof(PriceToolTip);
            public const string QuantityToolTip = nameof(QuantityToolTip);
            public const string SecurityToolTip = nameof(SecurityToolTip);
            public const string SideToolTip = nameof(SideToolTip);
            public const string StrikeToolTip = nameof(StrikeToolTip);
            public const string SymbolNameToolTip = nameof(SymbolNameToolTip);
            public const string TimeToolTip = nameof(TimeToolTip);
            public const string UsageModeTextToolTip = nameof(UsageModeTextToolTip);
            /// <summary>
            /// No tooltip key can equal a column key, because every tooltip key ends in "ToolTip"
            /// and no column key does.
            /// </summary>
            public const string ValueToolTip = nameof(ValueToolTip);
        }
    }
}
