/*
 * Presents one LocalCopyTrading instance as a table row and keeps that row current. The
 * constructor subscribes to the instance's PropertyChanged event, and each raised change calls
 * OnUpdate so the row refreshes. Dispose removes the subscription before base disposal. Cell
 * values read name, description, connection, dependency connection names, active flag and
 * start/stop text through null-conditional access.
 */
using System.ComponentModel;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace LocalCopyTradingPanel.Misc;

internal partial class LocalCopyTradingTableItem : TableItem
{
    /// <summary>
    /// Column indices; each must equal the position of its definition in the column list below.
    /// </summary>
    internal const int COLUMN_NAME                  = 0;
    internal const int COLUMN_DESCRIPTION           = 1;
    internal const int COLUMN_CONNECTION            = 2;
    internal const int COLUMN_DEPENDENCIES          = 3;
    internal const int COLUMN_ACTIVATED             = 4;
    internal const int COLUMN_START_STOP            = 5;
    internal const int COLUMN_INSTANCE_IS_ACTIVATED = 6;
    internal const int COLUMN_BID_ASK               = 7;
    internal const int COLUMN_POSITIONS_IN_MONEY    = 8;

    private readonly LocalCopyTrading _localCopyTrading;

    /// <summary>
    /// Static and shared by all rows; entries are given only a localized header and optional width.
    /// </summary>
    private static readonly List<TableColumnDefinition> _columnsDefinition =
    [
        new TableColumnDefinition(
            header: loc.key(LocalizationKeys.GenericName)
        )
        {
            Width = 30
        },

        new TableColumnDefinition(
            header: loc.key(LocalizationKeys.Description)
        )
        {
            Width = 50
        },

        new TableColumnDefinition(
            header: loc.key(LocalizationKeys.Source)
        )
        {
            Width = 30
        },

        new TableColumnDefinition(
            header: loc.key(LocalizationKeys.Dependencies)
        ),

        new TableColumnDefinition(
            header: loc.key(LocalizationKeys.Status)
        )
        {
            Width = 15
        },

        new TableColumnDefinition(
            header: loc.key(LocalizationKeys.Action)
        )
        {
            Width = 30
        },

        new TableColumnDefinition(
            header: loc.key(LocalizationKeys.IsActivated)
        )
        {
            Width = 15
        },

        new TableColumnDefinition(
            header: loc.key(LocalizationKeys.Entitlements)
        )
        {
            Width = 15
        },

        new TableColumnDefinition(
            header: loc.key(LocalizationKeys.GenericMoney)
        )
        {
            Width = 15
        }
    ];

    public LocalCopyTradingTableItem()
    {
    }

    /// <summary>
    /// Subscribing here ties the row's refresh to the instance; the matching unsubscribe is in
    /// Dispose.
    /// </summary>
    public LocalCopyTradingTableItem(LocalCopyTrading localCopyTrading)
    {
        _localCopyTrading = localCopyTrading;
        _localCopyTrading.PropertyChanged += LocalCopyTradingOnPropertyChanged;
        DataObject = localCopyTrading;
    }

    /// <summary>
    /// Without the unsubscribe, the instance's event would still reference this row and keep
    /// calling OnUpdate after disposal.
    /// </summary>
    public override void Dispose()
    {
        _localCopyTrading.PropertyChanged -= LocalCopyTradingOnPropertyChanged;
        base.Dispose();
    }

    /// <summary>
    /// Reacts to any property name, so every change refreshes the whole row.
    /// </summary>
    private void LocalCopyTradingOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        OnUpdate();
    }
}
