/*
 * Represents one strategy as a table row, reading its cells from a StrategyManagerItem wrapper and
 * the strategy it holds. The symbol and account properties pass through to the strategy when it
 * implements the matching interface, so the table can read and set them without knowing the
 * strategy type. GetCellValue returns each cell's value plus a comparison string. That string
 * falls back to the value's text when a formatted value is requested.
 */
namespace StrategyManagerPanel
{
    using System.Collections.Generic;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Renderers.Table;

    internal sealed class StrategyRow : TableItem
    {
        internal const int STRATEGY_NAME_COLUMN_INDEX = 0;

        internal const int STRATEGY_INSTANCE_NAME_COLUMN_INDEX = 1;

        internal const int STRATEGY_STATE_COLUMN_INDEX = 2;

        internal const int STRATEGY_SYMBOL_COLUMN_INDEX = 3;

        internal const int STRATEGY_ACCOUNT_COLUMN_INDEX = 4;

        internal const int STRATEGY_RUNTIME_COLUMN_INDEX = 5;

        internal const int STRATEGY_ACTIVE_ACTION_COLUMN_INDEX = 6;

        internal const int STRATEGY_TAGS_COLUMN_INDEX = 7;
        internal const int STRATEGY_UPDATABLE_COLUMN_INDEX = 8;

        /// <summary>
        /// Returns null, and ignores sets, when there is no wrapper or the strategy does not
        /// implement ICurrentSymbol; the account property below works the same way.
        /// </summary>
        public override Symbol? CurrentSymbol
        {
            get => (StrategyWrapper?.Strategy as ICurrentSymbol)?.CurrentSymbol;
            set
            {
                if (StrategyWrapper?.Strategy is ICurrentSymbol symbolStrategy)
                    symbolStrategy.CurrentSymbol = value;
            }
        }

        public override Account? CurrentAccount
        {
            get => (StrategyWrapper?.Strategy as ICurrentAccount)?.CurrentAccount;
            set
            {
                if (StrategyWrapper?.Strategy is ICurrentAccount accountStrategy)
                    accountStrategy.CurrentAccount = value;
            }
        }

        public StrategyManagerItem? StrategyWrapper { get; private set; }

        public StrategyRow() : base()
        {

        }

        public StrategyRow(StrategyManagerItem strategyWrapper) : this()
        {
            StrategyWrapper = strategyWrapper;
            // The wrapper is also stored as DataObject, which Dispose clears; StrategyWrapper
            // itself keeps its reference.
            this.DataObject = strategyWrapper;
        }

        /// <summary>
        /// A new list is built on each read. The Strategy Name, Instance Name, State, Symbol and
        /// Account columns allow grouping, while Tags, Active Action, Run Time and Updatable do not
        /// set AllowGrouping.
        /// </summary>
        public override List<TableColumnDefinition> ColumnsDefinition => new List<TableColumnDefinition>()
        {
            new TableColumnDefinition(loc.key("Strategy Name"), TableComparingType.String, 070, true, false)
            {
                HeaderToolTip = loc.key("Strategy Name"),
                Visible = true,
                AllowGrouping = true,
                MenuIndex = 100
            },
            new TableColumnDefinition(loc.key("Instance Name"), TableComparingType.String, 070, true, false)
            {
                HeaderToolTip = loc.key("Instance Name"),
                Visible = true,
                AllowGrouping = true,
                MenuIndex = 150
            },
            new TableColumnDefinition(loc.key("State"), TableComparingType.String, 070, true, false)
            {
                HeaderToolTip = loc.key("State"),
                Visible = true,
                AllowGrouping = true,
                MenuIndex = 200
            },
            new TableColumnDefinition(loc.key("Symbol"), TableComparingType.String, 070, true, false)
            {
                HeaderToolTip = loc.key("Symbol"),
                Visible = true,
                AllowGrouping = true,
                MenuIndex = 300
            },
            new TableColumnDefinition(loc.key("Account"), TableComparingType.String, 070, true, false)
            {
                HeaderToolTip = loc.key("Account"),
                Visible = true,
                AllowGrouping = true,
                MenuIndex = 400
            },
            new TableColumnDefinition(loc.key("Tags"), TableComparingType.String, 070, true, false)
            {
                HeaderToolTip = loc.key("Strategy tags"),
                Visible = true,
                MenuIndex = 500
            },
            new TableColumnDefinition(loc.key("Active Action"), TableComparingType.String, 070, true, false)
            {
                HeaderToolTip = loc.key("Strategy Active Action"),
                Visible = true,
                MenuIndex = 600
            },
            new TableColumnDefinition(loc.key("Run Time"), TableComparingType.String, 070, true, false)
            {
                HeaderToolTip = loc.key("The amount of time the strategy is running in the current instance of the platform"),
                Visible = true,
                MenuIndex = 800
            },
            new TableColumnDefinition(loc.key("Updatable"), TableComparingType.String, 070, true, false)
            {
                HeaderToolTip = loc.key("Indicates whether new strategy version is avaialble"),
                Visible = true,
                MenuIndex = 700
            }
        };


        /// <summary>
        /// Expects a row built with a wrapper, since the cases read StrategyWrapper and its
        /// Strategy without null checks. Indices without a case, such as the run time and tags
        /// constants, leave the value null.
        /// </summary>
        public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
        {
            object? value = null;
            string? ToCompare = null;

            switch (columnIndex)
            {
                case STRATEGY_NAME_COLUMN_INDEX:
                    value = StrategyWrapper.CustomStrategyName;
                    break;
                case STRATEGY_INSTANCE_NAME_COLUMN_INDEX:
                    value = StrategyWrapper.Strategy.InstanceName;
                    break;
                case STRATEGY_STATE_COLUMN_INDEX:
                    value = StrategyWrapper.Strategy.State;
                    break;
                case STRATEGY_SYMBOL_COLUMN_INDEX:
                    // A strategy that does not implement ICurrentSymbol, or has no symbol set,
                    // leaves the cell empty.
                    if ((StrategyWrapper.Strategy as ICurrentSymbol) is ICurrentSymbol cs && cs.CurrentSymbol != null)
                    {
                        value = cs.CurrentSymbol.Name;
                    }
                    break;
                case STRATEGY_ACCOUNT_COLUMN_INDEX:
                    if ((StrategyWrapper.Strategy as ICurrentAccount) is ICurrentAccount ca && ca.CurrentAccount != null)
                    {
                        value = ca.CurrentAccount.GetCurrentName();
                        if (ca.CurrentAccount.Connection != null)
                            ToCompare = $"{value}_{ca.CurrentAccount.Connection.Name}_";
                    }
                        break;
                case STRATEGY_ACTIVE_ACTION_COLUMN_INDEX:
                    value = StrategyWrapper.CurrentActiveActionText;
                    break;
                case STRATEGY_UPDATABLE_COLUMN_INDEX:
#pragma warning disable CA1416 // Validate platform compatibility
                    value = StrategyWrapper.NewVersionAvailable ? loc._("Updatable", null, "V") : null;
#pragma warning restore CA1416 // Validate platform compatibility
                    break;

            }
            // Uses the value's ToString only when a formatted value is requested and no case has
            // set a comparison string. With RequireFormattedValue false, the second part stays
            // null except for accounts that have a connection.
            if (RequireFormattedValue && ToCompare == null && value != null)
                ToCompare = value.ToString();

            return (value, ToCompare);
        }

        public override void Dispose()
        {
            // Only drops the DataObject link; StrategyWrapper and the strategy itself are left as
            // they are.
            this.DataObject = null;
        }
    }
}
