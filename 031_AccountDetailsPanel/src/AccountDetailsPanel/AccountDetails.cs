/*
 * Shows one account's details as a vertical two-column table of name/value rows, grouped into
 * categories, with an account picker in a top toolbar. When an account is chosen, it is handed to
 * an EventDelayer. When the delayer times out, the table is rebuilt from the delayer's
 * AccountDetails rows; its value-update callback only raises a flag that the async timer consumes
 * to refresh the existing rows. Link rows turn their value cell into a button that opens a URI or
 * calls the row's callback, and editable rows push edits back through their EditingInfo callback.
 * A context menu copies names, values or whole rows of the selected items to the clipboard, and
 * hardReset mutes toolbar-driven resets while Populate runs.
 */
namespace AccountDetailsPanel
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;

    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.VerticalTable;
    using TradingPlatform.PresentationLayer.Renderers.Table;
    using TradingPlatform.PresentationLayer.Renderers.Toolbar;

    /// <summary>
    /// Abstract base for the panel; everything except drag-drop types and the toolbar hook is fixed
    /// here.
    /// </summary>
    public abstract class AccountDetails : TablePlugin
    {
        protected override ToolBarRenderer TopToolBar => this.toolBarRenderer;

        /// <summary>
        /// Supplies the rows read by the timed-out rebuild and is also passed to every
        /// VerticalTableItem it creates.
        /// </summary>
        private Common.EventDelayer datatableEventsDelayer;

        /// <summary>
        /// True only inside Populate: ToolBarItemAccountValueChanged ignores selection changes
        /// while it is set, and a rebuild running then skips SaveGroupsState.
        /// </summary>
        private bool hardReset;

        /// <summary>
        /// Lets any number of delayer updates between two async timer ticks collapse into a single
        /// UpdateAllItems call.
        /// </summary>
        private bool updateTableValues;

        /// <summary>
        /// Shared by the value cells of currency, percentage and quantity rows: right-aligned,
        /// vertically centred, one line, trimmed with an ellipsis.
        /// </summary>
        private readonly static StringFormat RightAlignment = new StringFormat()
        {
            LineAlignment = StringAlignment.Center,
            Alignment = StringAlignment.Far,
            FormatFlags = StringFormatFlags.NoWrap,
            Trimming = StringTrimming.EllipsisCharacter,
        };

        #region Params
        public override Account CurrentAccount
        {
            // Null until Initialize creates the toolbar item; the setter is silently ignored
            // before that.
            get => this.toolBarItemAccount?.SelectedAccount;
            set
            {
                if (this.toolBarItemAccount != null)
                {
                    this.toolBarItemAccount.SelectedAccount = value;
                }
            }
        }

        /// <summary>
        /// One unit wide and two units tall.
        /// </summary>
        public override Size DefaultSize => new Size(base.UnitSize.Width, base.UnitSize.Height * 2);

        protected override TableItem AssociatedTableItem => new VerticalTableItem();
        #endregion Params

        #region Fields

        private NativeMenuItem _openFile;

        private NativeMenuItem _copyNameMI;

        private NativeMenuItem _copyValueMI;

        private NativeMenuItem _copyRowMI;

        protected ToolBarRenderer toolBarRenderer;

        private ToolBarRendererAccountItem toolBarItemAccount;
        #endregion Fields

        /// <summary>
        /// Grouping is on column 2 and ordering on column 3, whose group keys GroupFormat turns
        /// into titles. OnThemeChanged is called last because it writes to columns 0 and 1.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            this.datatableEventsDelayer = new Common.EventDelayer();
            this.datatableEventsDelayer.SetTimedOutAction(this.DatatableEventsDelayer_ActionTimedOut);

            this.datatableEventsDelayer.SetUpdatedAction(this.DatatableEventsDelayer_ValuesUpdated);

            this.table.HeaderVisible = false;
            this.table.GroupIndex = 2;
            this.table.SortIndex = 3;
            this.table.AllowSorting = false;
            this.table.DefaultExpandGroupRow = true;
            this.table.FormatGroup += this.GroupFormat;
            this.table.AllowFilter = false;
            this.table.AllowHeaderContextMenu = false;
            this.table.resizeColumnType = TableResizeColumnType.Free;
            this.table.DefaultGroupRowsVisibility = true;
            this.table.DrawGroupRowBorder = true;
            this.table.ShowGrid = TableGridType.CenterHDiv;
            this.table.AfterEditItem += this.AfterEditItem;
            this.table.TableCellClicked += this.OnCellClicked;

            // The texts use the same localization keys that Localize reapplies when the language
            // changes.
            this._openFile = new NativeMenuItem()
            {
                Text = loc._("OpenFile", null, nameof(AccountDetails)),
                Items = new List<NativeMenuItem>()
                    {
                       (this._copyNameMI = new NativeMenuItem()
                       {
                            Text = loc._("Name", null, nameof(AccountDetails)),
                            Action = this.name_copy_Click,
                       }),
                       (this._copyValueMI = new NativeMenuItem()
                       {
                           Text = loc._("Value", null, nameof(AccountDetails)),
                           Action = this.value_copy_Click,
                       }),
                       new NativeMenuSeparator(),
                       (this._copyRowMI = new NativeMenuItem()
                       {
                           Text = loc._("Row", null, nameof(AccountDetails)),
                           Action = this.row_copy_Click,
                       }),
                    },
            };
            this.table.ContextMenuItems.Add(this._openFile);

            this.toolBarRenderer = new ToolBarRenderer(this.Window.CreateRenderingControl(Constants.ToolBarControlName));
            this.toolBarRenderer.Initialize();
            this.toolBarRenderer.Padding = new NativeThickness(5, 5, 0, 0);
            this.toolBarRenderer.AddItem(this.toolBarItemAccount = new ToolBarRendererAccountItem());
            this.toolBarItemAccount.ValueChanged += this.ToolBarItemAccountValueChanged;

            this.CustomPluginTitle = null;
            this.OnThemeChanged();
        }

        private void DatatableEventsDelayer_ValuesUpdated()
        {
            this.updateTableValues = true;
        }

        /// <summary>
        /// Null or empty data does nothing. A well-formed absolute URI is opened through the shell.
        /// Any other text runs the callback with null on a pool task. Only exceptions raised
        /// synchronously are logged; an exception inside the un-awaited task is not caught here.
        /// </summary>
        private static void ShowFeedableInfoItemInfo(string data, Action<SettingItem> ValueChanged = null)
        {
            try
            {
                if (string.IsNullOrEmpty(data))
                {
                    return;
                }

                if (Uri.IsWellFormedUriString(data, UriKind.Absolute))
                {
                    System.Diagnostics.Process.Start(new ProcessStartInfo { FileName = data, UseShellExecute = true });
                    return;
                }

                if (ValueChanged != null)
                {
                    Task.Run(() => ValueChanged.Invoke(null));
                }
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }

        public override void Populate(PluginParameters args = null)
        {
            // Set before base.Populate and the toolbar's Populate so that selection changes they
            // raise do not each trigger a Reset; a single explicit Reset follows.
            this.hardReset = true;

            base.Populate();

            this.toolBarItemAccount.Populate();
            if (this.CurrentAccount == null)
            {
                // Falls back to the first account; with no accounts this stays null and Reset does
                // nothing.
                this.toolBarItemAccount.SelectedAccount = Core.Instance.Accounts.FirstOrDefault();
            }
            this.Reset(this.toolBarItemAccount.SelectedAccount);

            this.hardReset = false;

            this.UpdateTitle();
        }

        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();
            if (this.table != null)
            {
                // Pushes the table down by 30 when the toolbar is shown, matching the toolbar
                // height set below.
                this.table.Layout.Margin = this.NonClientMargin.AddTop(this.ShowToolBar ? 30 : 0);
            }
            if (this.toolBarRenderer != null)
            {
                this.toolBarRenderer.Layout.Margin = this.NonClientMargin;
                this.toolBarRenderer.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
                this.toolBarRenderer.Layout.Height = 30;
            }
        }

        public override void OnAsyncTimer()
        {
            if (this.table != null)
            {
                if (this.updateTableValues)
                {
                    // Refreshes values in place without rebuilding rows, and resyncs each row's
                    // visibility with its item's Visible flag.
                    this.table.UpdateAllItems(false, (t) => t.Visible = t.item.Visible);
                    this.updateTableValues = false;
                }
            }
            base.OnAsyncTimer();
        }

        public override void Dispose()
        {
            this.datatableEventsDelayer.Dispose();
            if (this.table != null)
            {
                this.table.Dispose();
                this.table = null;
            }

            if (this.toolBarItemAccount != null)
            {
                // Unsubscribes so the disposed panel no longer reacts to account selection.
                this.toolBarItemAccount.ValueChanged -= this.ToolBarItemAccountValueChanged;
            }
            this.toolBarRenderer?.Dispose();

            base.Dispose();
        }

        protected override List<Type> DragDropSupportedTypes
        {
            get
            {
                var result = base.DragDropSupportedTypes;
                result.Add(typeof(ICurrentAccount));
                return result;
            }
        }

        public override void OnThemeChanged()
        {
            base.OnThemeChanged();

            // Names are drawn in the theme's secondary text colour and values in the primary one.
            this.table.columns[0].ForeColor = Application.Instance.Themes.SelectedTheme.SecondaryTextColor;
            this.table.columns[1].ForeColor = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
        }

        public override void Localize()
        {
            base.Localize();

            this._openFile.Text = loc._("OpenFile", null, nameof(AccountDetails));
            this._copyRowMI.Text = loc._("Row", null, nameof(AccountDetails));
            this._copyValueMI.Text = loc._("Value", null, nameof(AccountDetails));
            this._copyNameMI.Text = loc._("Name", null, nameof(AccountDetails));
        }

        protected override void ShowContextMenu(NativeContextMenu contextMenu)
        {
            // Visibility is read from the setting each time the menu opens; the copy items are
            // enabled only when at least one row is selected.
            this._openFile.Visible = (bool)Application.Instance.Settings.GetSettingValue(Constants.OpenFileKey);
            this._openFile.Enabled = this.table.SelectedItems.Count > 0;

            base.ShowContextMenu(contextMenu);
        }

        /// <summary>
        /// Ignores items without a SettingItem or ValueChanged callback, and edits outside the
        /// value column. The new value is stored on the SettingItem, and the callback gets a copy
        /// of it.
        /// </summary>
        private void AfterEditItem(object sender, TableItem item, int cellIndex, object newValue, int position)
        {
            if (!(item.DataObject is VerticalTableInfoItem info) || info.EditingInfo?.SettingItem == null || info.EditingInfo?.ValueChanged == null)
            {
                return;
            }

            if (cellIndex == 1)
            {
                info.EditingInfo.SettingItem.Value = newValue;
                info.EditingInfo.ValueChanged(info.EditingInfo.SettingItem.GetCopy());
            }
        }

        /// <summary>
        /// Reacts only to clicks on the value cell of a button-styled row. The callback is null
        /// when the row has no editing info, so plain link rows only open their URI.
        /// </summary>
        private void OnCellClicked(Table table, int cellIndex, int itemNum)
        {
            try
            {
                if (cellIndex != 1)
                {
                    return;
                }
                var buttonStyleEditor = this.table.RowsArray[itemNum].cells[1].QuickTableEditingInfo;
                if (buttonStyleEditor != null && buttonStyleEditor.ControlType == ControlType.Button)
                {
                    var itemRef = this.table.RowsArray[itemNum];
                    Action<SettingItem> func = (itemRef != null) ?
                                               (itemRef.item?.DataObject as VerticalTableInfoItem)?.EditingInfo?.ValueChanged :
                                               null;

                    ShowFeedableInfoItemInfo(this.table.RowsArray[itemNum].cells[1].Value?.ToString(), func);
                }
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }

        /// <summary>
        /// Selection changes made during Populate are skipped, because Populate performs its own
        /// Reset.
        /// </summary>
        private protected virtual void ToolBarItemAccountValueChanged()
        {
            if (this.hardReset)
            {
                return;
            }
            this.Reset(this.toolBarItemAccount.SelectedAccount);

            this.UpdateTitle();
        }

        /// <summary>
        /// A null account is ignored, and the table keeps its previous rows.
        /// </summary>
        private void Reset(Account account)
        {
            if (account != null)
            {
                this.datatableEventsDelayer.Delay(account);
            }
        }

        /// <summary>
        /// Saving group state first lets expand/collapse survive a change of account. Drawing is
        /// suspended so the clear-and-refill does not repaint row by row.
        /// </summary>
        private void DatatableEventsDelayer_ActionTimedOut()
        {
            if (!this.hardReset)
            {
                this.table.SaveGroupsState();
            }

            this.table.SuspendDrawing = true;
            this.table.ClearAll();
            foreach (var rowModel in this.datatableEventsDelayer.AccountDetails)
            {
                var row = this.table.AddItem(new VerticalTableItem(rowModel, this.datatableEventsDelayer));

                if (row != null)
                {
                    // The same localized tooltip is shown on both the name and value cells.
                    row.cells[0].ToolTip = row.cells[1].ToolTip = loc._(rowModel.ToolTip, null, nameof(AccountDetails));

                    // Precedence is link button, then custom editor, then right alignment for
                    // numeric formats; any other row keeps default content formatting.
                    if (rowModel.IsLink)
                    {
                        row.cells[1].ReadOnly = false;
                        row.cells[1].QuickTableEditingInfo = new TableEditingInfo { ControlType = ControlType.Button };
                    }
                    else if (rowModel.EditingInfo != null)
                    {
                        row.cells[1].ReadOnly = false;
                        row.cells[1].QuickTableEditingInfo = new TableEditingInfo { ControlType = ControlType.CustomSettingItem, SettingItemFunc = () => rowModel.EditingInfo.SettingItem };
                    }
                    else if (rowModel.FormatingType == AdditionalInfoItemFormatingType.AsCurrency ||
                        rowModel.FormatingType == AdditionalInfoItemFormatingType.AsPercentage ||
                        rowModel.FormatingType == AdditionalInfoItemFormatingType.AsQuantity)
                    {
                        row.cells[1].contentSF = RightAlignment;
                    }
                    else
                    {
                        row.cells[1].contentSF = null;
                    }
                }
            }
            // Grouping and sorting are reapplied once, after all rows exist.
            this.table.Regroup();
            this.table.Resort();
            this.table.SuspendDrawing = false;
        }

        /// <summary>
        /// columnIndex -1 copies every visible, non-hidden column in display order, with ties
        /// broken by index; 0 copies names and 1 copies values. Each cell is followed by a tab and
        /// each row by a newline, so copying two rows by Value gives "v1\t" and "v2\t" on separate
        /// lines. With no selection the clipboard is left untouched.
        /// </summary>
        private void RecordCopyValue(int columnIndex = -1)
        {
            if (this.table.SelectedItems.Count == 0)
            {
                return;
            }

            var sb = new StringBuilder();
            try
            {
                var datetimeFormat = (string)Application.Instance.Settings.GetSettingValue(Constants.DatetimeFormatKey);
                var data = (string)Application.Instance.Settings.GetSettingValue(Constants.DataPathKey);
                List<int> indexes = new List<int>();
                if (columnIndex != -1)
                {
                    indexes.Add(columnIndex);
                }
                else
                {
                    // Visible and not Hidden are both required, so a column is skipped if either
                    // flag excludes it.
                    indexes.AddRange(
                    this.table.columns.FindAll(t => t.Visible && !t.Hidden).OrderBy(t => t.DisplayIndex).ThenBy(t => t.Index).Select(t => t.Index).ToList());
                }

                for (int i = 0; i < this.table.SelectedItems.Count; i++)
                {
                    if (this.table.SelectedItems[i] is VerticalTableItem item)
                    {
                        for (int index = 0; index < indexes.Count; index++)
                        {
                            if (indexes[index] == 0)
                            {
                                // Column 0 copies the text the cell displays, the second element
                                // of GetCellValue.
                                sb.Append(item.GetCellValue(0, true).Item2);
                            }
                            else
                            {
                                // Any other column copies composed text: three constants, then the
                                // account id, the item's InfoKey and the connection name, each
                                // wrapped, all joined by the data-path setting value. This text
                                // sits between the function markers and after the datetime format.
                                var resources = new[]
                                {
                                    Constants.Separator,
                                    Constants.Item,
                                    Constants.InfoNr,
                                    Constants.Wrapper + this.CurrentAccount.Id + Constants.Wrapper,
                                    Constants.Wrapper + item.InfoKey + Constants.Wrapper,
                                    Constants.Wrapper + this.CurrentAccount.Connection.Name + Constants.Wrapper
                                };
                                var value = $"{Constants.OpenFuncElement}{datetimeFormat}{Constants.CloseFuncElement}{string.Join(data, resources)}{Constants.CloseDateTimeElement}";
                                sb.Append(value);
                            }
                            sb.Append('\t');
                        }
                        sb.Append(Constants.NewLine);
                    }
                }
            }
            catch (Exception e)
            {
                // After a failure, whatever text was built so far is still put on the clipboard
                // below.
                Core.Instance.Loggers.Log(e, Constants.LoggerErrorMessage);
            }

            this.Window.ClipboardManager.SetTextToClipboard(sb.ToString());
        }

        /// <summary>
        /// Four known category keys map to localization keys. A key with Prefix keeps the text from
        /// index+1 of the first Suffix on, or becomes empty if Suffix is absent. Any other key is
        /// used as-is, and the result is always passed through localization.
        /// </summary>
        private string GroupFormat(string data)
        {
            var name = string.Empty;
            switch (data)
            {
                case Constants.General:
                    name = loc.key(Constants.AccIndKeyAccount);
                    break;
                case Constants.Risk:
                    name = loc.key(Constants.AccIndKeyRisk);
                    break;
                case Constants.Performance:
                    name = loc.key(Constants.AccIndKeyPerformance);
                    break;
                case Constants.Fees:
                    name = loc.key(Constants.AccIndKeyFees);
                    break;
                default:
                    if (data.StartsWith(Constants.Prefix))
                    {
                        var index = data.IndexOf(Constants.Suffix);
                        if (index != -1)
                        {
                            name = data.Remove(0, index + 1);
                        }
                    }
                    else
                    {
                        name = data;
                    }
                    break;
            }
            return loc._(name, null, nameof(AccountDetails));
        }

        /// <summary>
        /// Copies every visible column of the selected rows.
        /// </summary>
        private void row_copy_Click(NativeMenuItem item)
        {
            RecordCopyValue();
        }

        /// <summary>
        /// Copies only the value column.
        /// </summary>
        private void value_copy_Click(NativeMenuItem item)
        {
            RecordCopyValue(1);
        }

        /// <summary>
        /// Copies only the name column.
        /// </summary>
        private void name_copy_Click(NativeMenuItem item)
        {
            RecordCopyValue(0);
        }
    }
}
