/*
 * Builds the rows of an account overview table and the toolbar button that filters them by
 * connection. Each AccountOverviewItem wraps one Account and serves eight fixed columns plus extra
 * columns whose indexes map to account AdditionalInfo keys. A cell's raw value and display text
 * come from GetCellValue, and edits to the comment and lock cells are written back through
 * CustomAccountPropertiesProvider. The item subscribes to account, privacy and custom-property
 * change events in its constructor and removes the same three in Dispose. ConnectionHelper groups
 * connections under a shared id, and the filter button tracks checked menu items to label itself
 * and raise FilterChanged.
 */
namespace AccountOverviewPanel;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Table;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
internal class AccountOverviewItem : TableItem
{
    /// <summary>
    /// Count of fixed columns; the constants below are their indexes in columnsDefinition, and
    /// GetCellValue and TryGetAdditionalValue switch on the same numbers 0 to 7.
    /// </summary>
    public const int ColumnCount = 8;
    public const int ColumnConnection = 0;
    public const int ColumnName = 1;
    public const int ColumnFullName = 2;
    public const int ColumnBalance = 3;
    public const int ColumnNettingType = 4;
    public const int ColumnComment = 5;
    public const int ColumnIsLocked = 6;
    public const int ColumnBaseCurrency = 7;
    private const int atch_cust_cols = 500;
    private List<TableColumnDefinition> columnsDefinition;
    /// <summary>
    /// Maps a column index to an AdditionalInfo key of the account; null when the parameterless
    /// constructor is used, which turns off every extra column.
    /// </summary>
    private Dictionary<int, string> m_atch_cust_pos;
    public override List<TableColumnDefinition> ColumnsDefinition => columnsDefinition;

    private void CreateColumnsDefinition()
    {
        columnsDefinition = new List<TableColumnDefinition>
        {
            new TableColumnDefinition(loc.key(1206u), TableComparingType.String, 70)
            {
                HeaderToolTip = loc.key(1206u)
            },
            new TableColumnDefinition(loc.key(1209u), TableComparingType.String, 70)
            {
                HeaderToolTip = loc.key(1211u)
            },
            new TableColumnDefinition(loc.key(1210u), TableComparingType.String, 70)
            {
                HeaderToolTip = loc.key(1210u)
            },
            new TableColumnDefinition(loc.key(1207u), TableComparingType.Double, 70)
            {
                HeaderToolTip = loc.key(1207u),
                ShowTotal = true
            },
            new TableColumnDefinition(loc.key(1208u), TableComparingType.String, 70)
            {
                HeaderToolTip = loc.key(1208u)
            },
            new TableColumnDefinition(loc.key(1212u), TableComparingType.String, 70)
            {
                HeaderToolTip = loc.key(1212u)
            },
            new TableColumnDefinition(loc.key(1213u), TableComparingType.String, 70)
            {
                HeaderToolTip = loc.key(1213u)
            },
            new TableColumnDefinition(loc.key(1216u), TableComparingType.String, 70)
            {
                HeaderToolTip = loc.key(1216u)
            }
        };
        // Appends 500 hidden placeholder columns after the eight fixed ones, so the list holds
        // indexes 0..507. These slots are not the 500+ indexes that m_atch_cust_pos uses, so
        // GetColumnDefinition extends the list when a mapped index lies beyond it.
        for (int i = 0; i < 500; i++)
        {
            columnsDefinition.Add(CreatePlaceholderColumn());
        }
    }

    /// <summary>
    /// Each call returns a new definition, so GetColumnDefinition can change header and type on one
    /// slot without touching the others.
    /// </summary>
    private static TableColumnDefinition CreatePlaceholderColumn() => new TableColumnDefinition(loc.key(1214u), TableComparingType.String, 70)
    {
        Visible = false,
        Hidden = true
    };

    /// <summary>
    /// For a mapped index the slot is rebuilt on every call from the current account's
    /// AdditionalInfo entry: header from the item Id, made visible, and totalled only for Double or
    /// Number data. Example: index 620 mapped while the list holds 508 entries, so the loop adds
    /// 113 placeholders until the count reaches 621. An unmapped index beyond the list makes the
    /// List indexer throw ArgumentOutOfRangeException.
    /// </summary>
    public override TableColumnDefinition GetColumnDefinition(int columnIndex)
    {
        if (columnIndex >= 500 && m_atch_cust_pos != null && m_atch_cust_pos.TryGetValue(columnIndex, out string value))
        {
            AdditionalInfoItem additionalInfoItem = CurrentAccount.AdditionalInfo[value];
            while (columnsDefinition.Count <= columnIndex)
            {
                columnsDefinition.Add(CreatePlaceholderColumn());
            }
            TableColumnDefinition tableColumnDefinition = ColumnsDefinition[columnIndex];
            tableColumnDefinition.HeaderKey = loc.key(additionalInfoItem.Id);
            tableColumnDefinition.Visible = true;
            tableColumnDefinition.Hidden = false;
            tableColumnDefinition.ShowTotal = additionalInfoItem.DataType == ComparingType.Double || additionalInfoItem.DataType == ComparingType.Number;
            tableColumnDefinition.ColumnType = additionalInfoItem.DataType switch
            {
                ComparingType.Number => TableComparingType.Number,
                ComparingType.Double => TableComparingType.Double,
                ComparingType.DateTime => TableComparingType.DateTime,
                ComparingType.Color => TableComparingType.Color,
                ComparingType.String => TableComparingType.String,
                _ => TableComparingType.String,
            };
        }
        return ColumnsDefinition[columnIndex];
    }

    /// <summary>
    /// Casts DataObject on each read, so an object that is not an Account throws
    /// InvalidCastException here.
    /// </summary>
    public override Account CurrentAccount
    {
        get
        {
            return (Account)DataObject;
        }
        set
        {
            DataObject = value;
        }
    }

    public AccountOverviewItem()
    {
        CreateColumnsDefinition();
    }

    /// <summary>
    /// Chaining to this() builds the column list before the account is set, and the handlers
    /// attached here must match the three removed in Dispose.
    /// </summary>
    public AccountOverviewItem(Account a, Dictionary<int, string> atch_cust_pos)
        : this()
    {
        DataObject = a;
        CurrentAccount.Updated += OnUpdate;
        m_atch_cust_pos = atch_cust_pos;
        Application.Instance.PrivacySettings.ParametersChanged += base.OnUpdate;
        Core.Instance.CustomAccountPropertiesProvider.ParametersChanged += base.OnUpdate;
    }

    public override void Initialize()
    {
        // Cell setup runs after base initialization; both helpers then index cells 5 and 6 of
        // QuickTableRow directly.
        base.Initialize();
        InitializeCommentCell();
        InitializeIsLockedCell();
    }

    /// <summary>
    /// Adapts the account Updated event, which passes the account, to the parameterless base
    /// refresh.
    /// </summary>
    private void OnUpdate(Account a)
    {
        base.OnUpdate();
    }

    /// <summary>
    /// Returns the raw value for sorting and totals plus display text; formatted text is filled in
    /// only for balance and custom fields, and any other empty text falls back to ToString when
    /// formatting is required. Example: a balance whose AccountCurrency is null gets text null, so
    /// the text becomes Balance.ToString(). An unmapped index beyond 7 returns (null, null).
    /// </summary>
    public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
    {
        Account account = CurrentAccount;
        string text = null;
        object cellValue = null;
        switch (columnIndex)
        {
            case 0:
                cellValue = account.Connection.Name;
                break;
            case 1:
                // With account names hidden, the id and the name both pass through
                // ProcessAccountName instead of being shown as stored.
                if (Application.Instance.PrivacySettings.HideAccountName)
                {
                    cellValue = Application.Instance.PrivacySettings.ProcessAccountName(account.Id);
                    break;
                }
                cellValue = account.Id;
                break;
            case 2:
                if (Application.Instance.PrivacySettings.HideAccountName)
                {
                    cellValue = Application.Instance.PrivacySettings.ProcessAccountName(account.GetCurrentName());
                    break;
                }
                cellValue = account.GetCurrentName();
                break;
            case 3:
                cellValue = account.Balance;
                text = account.AccountCurrency?.FormatPriceWithCurrency(account.Balance);
                break;
            case 4:
                cellValue = account.NettingType;
                break;
            case 5:
                // Reads the same "Comments" property that UpdateAditionalValue writes.
                cellValue = Core.Instance.CustomAccountPropertiesProvider.GetProperty(account, "Comments");
                break;
            case 6:
                cellValue = account.IsLocked();
                break;
            case 7:
                cellValue = account.AccountCurrency;
                break;
            default:
                if (m_atch_cust_pos != null && m_atch_cust_pos.TryGetValue(columnIndex, out string value))
                {
                    AdditionalInfoItem additionalInfoItem = account.AdditionalInfo[value];
                    cellValue = additionalInfoItem.Value;
                    text = OnCustomFieldGetFormattedText(additionalInfoItem, account);
                }
                break;
        }
        if (RequireFormattedValue && string.IsNullOrEmpty(text) && cellValue != null)
        {
            text = cellValue.ToString();
        }
        return (cellValue, text);
    }

    /// <summary>
    /// Seeds a text box with the current comment, and property?.ToString() gives null when none is
    /// set; the setting name matches the key used for reads and writes.
    /// </summary>
    private void InitializeCommentCell()
    {
        Account account = (Account)DataObject;
        object property = Core.Instance.CustomAccountPropertiesProvider.GetProperty(account, "Comments");
        QuickTableRow.cells[5].ReadOnly = false;
        QuickTableRow.cells[5].QuickTableEditingInfo = new TableEditingInfo
        {
            ControlType = ControlType.TextBox,
            Settings = new SettingItemString("Comments", property?.ToString())
            {
                Text = loc._("Comments")
            }
        };
    }

    /// <summary>
    /// Offers two options whose labels come from bool.ToString() and preselects the one whose value
    /// equals the account's current lock state.
    /// </summary>
    private void InitializeIsLockedCell()
    {
        bool value = CurrentAccount.IsLocked();
        List<SelectItem> list = new List<SelectItem>
        {
            new SelectItem(true.ToString(), true),
            new SelectItem(false.ToString(), false)
        };
        SettingItemSelectorLocalized settingItemSelectorLocalized = new SettingItemSelectorLocalized("IsLocked", list.GetItemByValue(value), list)
        {
            Text = loc._("Locked")
        };
        QuickTableRow.cells[6].ReadOnly = false;
        QuickTableRow.cells[6].QuickTableEditingInfo = new TableEditingInfo
        {
            ControlType = ControlType.ComboBox,
            Settings = settingItemSelectorLocalized
        };
    }

    /// <summary>
    /// The lock cell holds a bool while its combo box works with SelectItem objects, so the bool is
    /// wrapped to match the options; this cast assumes cell 6 always holds a bool. Every other cell
    /// returns its value unchanged.
    /// </summary>
    public object ProcessCellValueBeforeEdit(TableCell cell)
    {
        if (QuickTableRow.cells.IndexOf(cell) == 6)
        {
            bool value = (bool)cell.Value;
            return new SelectItem(value.ToString(), value);
        }
        return cell.Value;
    }

    /// <summary>
    /// Writes an edited value back as a custom account property; only columns 5 and 6 are handled
    /// and any other index is ignored. The lock edit stores the selected item's Value under a key
    /// distinct from the one the comment uses.
    /// </summary>
    public void UpdateAditionalValue(int columnIndex, object value)
    {
        switch (columnIndex)
        {
            case 5:
                Core.Instance.CustomAccountPropertiesProvider.SetProperty(CurrentAccount, "Comments", value);
                break;
            case 6:
                SelectItem selectItem = value as SelectItem;
                Core.Instance.CustomAccountPropertiesProvider.SetProperty(CurrentAccount, "Is Account Locked", selectItem.Value);
                break;
        }
    }

    /// <summary>
    /// Removes the same handlers the two-argument constructor added, so the disposed row no longer
    /// refreshes on account or settings changes.
    /// </summary>
    public override void Dispose()
    {
        CurrentAccount.Updated -= OnUpdate;
        Application.Instance.PrivacySettings.ParametersChanged -= base.OnUpdate;
        Core.Instance.CustomAccountPropertiesProvider.ParametersChanged -= base.OnUpdate;
        base.Dispose();
    }

    /// <summary>
    /// A FormattingDescription, when present, wins over FormatingType. A null or empty result makes
    /// GetCellValue fall back to Value.ToString(), which is what happens for a non-double currency
    /// value and for any type not listed.
    /// </summary>
    private static string OnCustomFieldGetFormattedText(AdditionalInfoItem item, Account account)
    {
        if (item.FormattingDescription != null)
        {
            return item.FormattingDescription.GetFormattedData();
        }
        string text = string.Empty;
        switch (item.FormatingType)
        {
            case AdditionalInfoItemFormatingType.Currency:
                if (item.Value is double price)
                {
                    text = account.AccountCurrency?.FormatPriceWithCurrency(price);
                }
                else
                {
                    text = null;
                }
                break;
            case AdditionalInfoItemFormatingType.In:
                // Example: a value of 5 becomes "5 In".
                text = $"{item.Value} In";
                break;
            case AdditionalInfoItemFormatingType.Instrument:
                // The cast is guarded only by DataType being Double, so it relies on Value
                // actually holding a double.
                if (item.DataType == ComparingType.Double)
                {
                    double amount = (double)item.Value;
                    if (!string.IsNullOrEmpty(item.CustomAssetID))
                    {
                        // Looks the asset up among the assets of the account's own connection; a
                        // missing connection or asset falls back to plain maximum-precision
                        // formatting.
                        Asset asset = Core.Instance.Connections[account.ConnectionId]?.BusinessObjects.Assets.FirstOrDefault((Asset a) => a.Id == item.CustomAssetID);
                        text = ((asset == null) ? amount.FormatPriceWithMaxPrecision() : asset.FormatPriceWithCurrency(amount));
                    }
                    else
                    {
                        text = amount.FormatPriceWithMaxPrecision();
                    }
                }
                break;
            case AdditionalInfoItemFormatingType.FractionalNumber:
                if (item.Value is double number)
                {
                    // NaN is shown as "(N/A)" instead of being formatted as a number.
                    text = (double.IsNaN(number) ? "(N/A)" : number.FormatPriceWithMaxPrecision());
                }
                break;
        }
        return text;
    }

    /// <summary>
    /// Maps a fixed column index 0 to 7 to a name and reports whether one was found; any other
    /// index leaves name null and returns false.
    /// </summary>
    internal bool TryGetAdditionalValue(int n, out string name)
    {
        _ = CurrentAccount;
        name = null;
        switch (n)
        {
            case 0:
                name = loc.key(1204u);
                break;
            case 1:
                name = loc.key(1209u);
                break;
            case 2:
                name = loc.key(1210u);
                break;
            case 3:
                name = loc.key(1207u);
                break;
            case 4:
                name = loc.key(1205u);
                break;
            case 5:
                name = "Comments";
                break;
            case 6:
                name = loc.key(1215u);
                break;
            case 7:
                name = loc.key(1213u);
                break;
        }
        return !string.IsNullOrEmpty(name);
    }
}
internal static class ConnectionHelper
{
    /// <summary>
    /// Maps vendor names to a shared id; both entries point to the same value, so two connection
    /// variants group together.
    /// </summary>
    private static Dictionary<string, string> m_connection_brokers_assoc = new Dictionary<string, string>
    {
        {
            "Garmevio",
            "Garmevio"
        },
        {
            "Garmevio (2025-07-01)",
            "Garmevio"
        }
    };

    /// <summary>
    /// One vendor name takes the Info.Group value, names in the map take their mapped id, and any
    /// other vendor falls back to Info.VendorName.
    /// </summary>
    public static string GetConnectionId(this Connection connection)
    {
        if (connection.VendorName == "IB")
        {
            return connection.Info.Group;
        }
        if (!m_connection_brokers_assoc.TryGetValue(connection.VendorName, out var value))
        {
            return connection.Info.VendorName;
        }
        return value;
    }
}
internal partial class ConnectionFilterToolbarRendererItem : ToolBarRendererButtonItem
{
    /// <summary>
    /// Menu shown in the popup; its items' checked states drive the button text and the
    /// FilterChanged event.
    /// </summary>
    public TableStringFilterMenu ToolbarItem;

    public event Action FilterChanged;

    private IPlugin m_owner_plugin;

    private string m_column_name;

    public IPlugin OwnerPlugin
    {
        get
        {
            return m_owner_plugin;
        }
        set
        {
            m_owner_plugin = value;
        }
    }

    public ConnectionFilterToolbarRendererItem(IPlugin owner_plugin, string column_name)
    {
        m_column_name = column_name;
        OwnerPlugin = owner_plugin;
        base.OnMouseClick += OnMouseClick;
        base.ContentType = ToolBarRendererButtonItemContentType.Text;
        ToolbarItem = new TableStringFilterMenu
        {
            Items = new List<TableStringFilterMenuItem>(),
            ItemCheckedChanged = OnMenuItemCheckedChanged,
            ClearRequested = ClearRequested,
            AllowFiltrerManager = false
        };
        base.TextCorrectionY = -2;
    }

    /// <summary>
    /// The button shows the plain localized column name when all items or none are checked, and a
    /// count otherwise. Example: 2 of 5 checked gives "(2/5) " followed by the column name, which
    /// in this branch is not localized. The toolbar background is marked dirty so the new text is
    /// drawn.
    /// </summary>
    public void SetFilters()
    {
        int count = ToolbarItem.Items.Count;
        int checkedCount = ToolbarItem.Items.Where((TableStringFilterMenuItem i) => i.IsChecked).Count();
        base.Text = ((checkedCount == count || checkedCount == 0) ? loc._(m_column_name) : string.Format(loc._("({0}/{1}) {2}"), checkedCount.ToString(), count.ToString(), m_column_name));
        parentToolbar.BGisDirty();
    }

    /// <summary>
    /// Places the popup at the button's screen position shifted down by its height, so the menu
    /// opens just below it, and keeps the button checked until OnMenuClose runs.
    /// </summary>
    private void OnMouseClick(ToolBarRendererBaseItem sender)
    {
        if (ToolbarItem == null)
        {
            return;
        }
        Point point = parentToolbar.PointToScreen(ClientRectangle.Location.X, ClientRectangle.Location.Y);
        ToolbarItem.Position = new Point(point.X, point.Y + ClientRectangle.Height);
        Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
        {
            Name = "PropertiesPopup",
            Parameters = new PluginParameters("Element", ToolbarItem).Add("Position", ToolbarItem.Position).Add("Callback", OwnerPlugin),
            CommandCallback = ShowMenuCallback
        });
        base.Checked = true;
    }

    /// <summary>
    /// Unsubscribes on close so each opening of the menu leaves exactly one handler attached by
    /// ShowMenuCallback.
    /// </summary>
    private void OnMenuClose(IPlugin plugin, object[] args)
    {
        base.Checked = false;
        plugin?.UnSubscribeEvent("PluginClosed", OnMenuClose);
    }

    private void ShowMenuCallback(IPlugin plugin)
    {
        if (plugin != null)
        {
            plugin.SubscribeEvent("PluginClosed", OnMenuClose);
        }
    }

    /// <summary>
    /// Label update runs before listeners are told, so handlers see the button text already
    /// current.
    /// </summary>
    protected void FireFilterChanged()
    {
        SetFilters();
        FilterChanged?.Invoke();
    }

    protected virtual void OnMenuItemCheckedChanged(TableStringFilterMenuItem item)
    {
        FireFilterChanged();
    }

    /// <summary>
    /// Fixes the button at 140 by 20 after base layout, replacing whatever width and height the
    /// base computed.
    /// </summary>
    public override void CalcClientRectangle(int x, int y, Graphics gr)
    {
        base.CalcClientRectangle(x, y, gr);
        ClientRectangle.Width = 140;
        ClientRectangle.Height = 20;
    }

    protected virtual void ClearRequested()
    {
        // Clearing unchecks every item, which SetFilters treats the same as all checked.
        ToolbarItem.Items.ForEach(delegate (TableStringFilterMenuItem i)
        {
            i.IsChecked = false;
        });
        FireFilterChanged();
    }
}
