/*
 * Handles root tabs and expiry columns. It opens or switches to a root chosen in symbol lookup,
 * closes tabs, adds and deletes custom expiry columns from the table context menu, and sets up
 * which table cells can be edited in place. Each tab in groupPanelTabsRenderer carries its
 * ForwardCurveRootItem in Tag, and SelectedRootItem decides which root the table shows. Changes to
 * the expiry set or to the open roots raise NeedUpdate_ChartData, so the next timer tick rebuilds
 * the table and chart. Columns 0 to 2 come before the expiries, so a column index minus 3 gives
 * the expiry index.
 */
namespace ForwardCurvePanel
{
    using global::ForwardCurvePanel.BusinessObjects;

    using System;
    using System.Linq;

    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Utils;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Renderers.Table;
    using TradingPlatform.PresentationLayer.Renderers.Toolbar;

    public partial class ForwardCurvePanel
    {
        /// <summary>
        /// This is the callback from the symbol lookup dialog. A selection without a root or
        /// connection is ignored; otherwise the root is opened and its contract settings dialog
        /// appears immediately.
        /// </summary>
        private void PanelSymbol_ItemSelectedSymbol(string Root, string ExchangeID, string ConnectionID)
        {
            if (String.IsNullOrEmpty(Root) || String.IsNullOrEmpty(ConnectionID))
            {
                return;
            }

            var item = OpenRoot(Root, ExchangeID, ConnectionID);
            if (item != null)
            {
                OpenContractSettings(item);
            }
        }

        /// <summary>
        /// A root that is already open is only selected, and no history reload starts. A new root
        /// gets a tab, becomes selected, and loads history for itself only. The method returns null
        /// when AddRoot returns null, and callers then do nothing further.
        /// </summary>
        private ForwardCurveRootItem OpenRoot(string Root, string ExchangeID, string ConnectionID)
        {
            var openRoot = settings_roots.RootOpen(Root, ExchangeID, ConnectionID);
            if (openRoot != null)
            {
                SelectedRootItem = openRoot;
                return openRoot;
            }

            var addedRoot = settings_roots.AddRoot(Root, ExchangeID, ConnectionID);
            if (addedRoot != null)
            {
                // The new tab is created already selected; the SelectedRootItem setter then syncs
                // the Selected flag of every tab.
                var tab = GetToolbarRendererGroupPanelItem(addedRoot.FullName, addedRoot, true);
                groupPanelTabsRenderer.AddItem(tab);
                groupPanelTabsRenderer.BGisDirty();

                SelectedRootItem = addedRoot;
                ReloadHistoricalData(addedRoot);
            }
            return addedRoot;
        }

        /// <summary>
        /// Clicking a tab selects the root in its Tag; the close button goes to CloseTab.
        /// </summary>
        private ToolBarRendererGroupPanelItem GetToolbarRendererGroupPanelItem(string name, object tag, bool selected)
        {
            var tab = new ToolBarRendererGroupPanelItem
            {
                Tag = tag,
                Text = name,
                IsSimulated = false,
                AllowClose = true,
                Selected = selected,
                AllowBurger = false
            };
            tab.OnMouseClick += (ToolBarRendererBaseItem sender) =>
            {
                SelectedRootItem = sender.Tag as ForwardCurveRootItem;
            };
            tab.OnCloseMouseClick += () =>
            {
                CloseTab(tab);
            };
            return tab;
        }
        private void CloseTab(ToolBarRendererGroupPanelItem tab)
        {
            CloseTab((ForwardCurveRootItem)tab.Tag);
        }

        /// <summary>
        /// The tab is looked up before the root is removed from settings_roots. If the closed root
        /// was the selected one, selection falls to the first remaining root, or to null when no
        /// roots remain.
        /// </summary>
        private void CloseTab(ForwardCurveRootItem root)
        {
            var tabToRemove = groupPanelTabsRenderer.Items.FirstOrDefault(x => x.Tag == root);

            settings_roots.CloseTab(root);
            groupPanelTabsRenderer.RemoveItem(tabToRemove);
            groupPanelTabsRenderer.BGisDirty();

            if (SelectedRootItem == ((ForwardCurveRootItem)tabToRemove.Tag))
            {
                if (settings_roots.Roots.Count > 0)
                {
                    SelectedRootItem = settings_roots.Roots[0];
                }
                else
                {
                    SelectedRootItem = null;
                }
            }
            // The chart holds series for every open root, not only the selected one, so closing
            // any tab needs a full rebuild.
            NeedUpdate_ChartData = true;
        }

        #region table plugin context menu
        /// <summary>
        /// Add is enabled when the pointer was last over an expiry column; delete also requires
        /// that expiry to be custom.
        /// </summary>
        protected override void ShowContextMenu(NativeContextMenu contextMenu)
        {
            var item = SelectedRootItem != null ? GetSelectedExpDateItem() : null;

            mnuAddColumn.Enabled = SelectedRootItem != null && item != null;
            mnuDeleteColumn.Enabled = SelectedRootItem != null && item != null && item.ItemType == ForwardCurveExpDateItemType.Custom;

            base.ShowContextMenu(contextMenu);
        }

        private void MnuAddColumn_MouseClick(NativeMenuItem menu)
        {
            if (SelectedRootItem == null)
            {
                return;
            }
            var tableColumnSelected = GetSelectedExpDateItem();

            if (tableColumnSelected != null)
            {
                // The hovered expiry is passed to AddExpDate. The rebuild flag is raised even when
                // no expiry column was hovered.
                SelectedRootItem.AddExpDate(tableColumnSelected);
            }
            NeedUpdate_ChartData = true;
        }
        /// <summary>
        /// lastMoveTestInfo holds the last hit-tested cell. Subtracting the three leading columns
        /// gives the expiry index. Example: column 5 maps to ExpDates[2], while columns 0 to 2, or
        /// any column past the last expiry, give null. The caller must ensure SelectedRootItem is
        /// not null.
        /// </summary>
        private ForwardCurveExpDateItem GetSelectedExpDateItem()
        {
            if (table.lastMoveTestInfo != null)
            {
                int index = table.lastMoveTestInfo.ColumnIndex;
                index -= 3;

                if (index >= 0 && index < SelectedRootItem.ExpDates.Count)
                {
                    return SelectedRootItem.ExpDates[index];
                }
            }
            return null;
        }
        private void MnuDeleteColumn_MouseClick(NativeMenuItem menu)
        {
            if (SelectedRootItem == null)
            {
                return;
            }

            var tableColumnSelected = GetSelectedExpDateItem();

            // Only custom expiries can be removed, and the rebuild flag is raised only when one is
            // removed.
            if (tableColumnSelected != null && tableColumnSelected.ItemType == ForwardCurveExpDateItemType.Custom)
            {
                SelectedRootItem.RemoveExpDate(tableColumnSelected);
                NeedUpdate_ChartData = true;
            }
        }

        #endregion

        // Quick Editing
        private void UpdateCellQuickEditors()
        {
            // Runs after each full refresh. In each of the three editable rows, expiry cells whose
            // expiry is custom get an editor and are made writable; the other expiry cells become
            // read-only with no editor. Cells in columns 0 to 2 are not touched.
            if (SelectedRootItem == null)
            {
                return;
            }
            // PriceSettle
            if (rThPriceValue != null)
            {
                for (int quickEditCell = 0; quickEditCell < rThPriceValue.cells.Count; quickEditCell++)
                {
                    TableCell cell = rThPriceValue.cells[quickEditCell];
                    int indexExpDate = quickEditCell - 3;
                    if (indexExpDate >= 0 && indexExpDate < SelectedRootItem.ExpDates.Count)
                    {
                        var experiDateItem = SelectedRootItem.ExpDates[indexExpDate];
                        // Price editing also requires a symbol, because the step, the minimum and
                        // the decimal count all come from its tick size. Example: a tick size of
                        // 0.25 gives a step and minimum of 0.25.
                        if (experiDateItem.ItemType == ForwardCurveExpDateItemType.Custom && experiDateItem.Symbol != null)
                        {
                            cell.ReadOnly = false;
                            cell.QuickTableEditingInfo = new TableEditingInfo()
                            {
                                ControlType = ControlType.TextBox,
                                Settings = new SettingItemDouble("0.#", default, sortIndex: 0)
                                {
                                    Increment = experiDateItem.Symbol.TickSize,
                                    DecimalPlaces = CoreMath.GetValuePrecision((decimal)experiDateItem.Symbol.TickSize),
                                    UseTradingNumeric = true,
                                    Minimum = experiDateItem.Symbol.TickSize
                                }
                            };
                        }
                        else
                        {
                            cell.ReadOnly = true;
                            cell.QuickTableEditingInfo = null;
                        }
                    }
                }
            }

            // Premium / Discount (%, p.a.)
            if (rThBasisPercentPAValue != null)
            {
                for (int quickEditCell = 0; quickEditCell < rThBasisPercentPAValue.cells.Count; quickEditCell++)
                {
                    TableCell cell = rThBasisPercentPAValue.cells[quickEditCell];
                    int indexExpDate = quickEditCell - 3;
                    if (indexExpDate >= 0 && indexExpDate < SelectedRootItem.ExpDates.Count)
                    {
                        // Annualised basis is edited in steps of 0.1 with two decimals;
                        // AssignValueCell converts the entered basis back into a price.
                        if (SelectedRootItem.ExpDates[indexExpDate].ItemType == ForwardCurveExpDateItemType.Custom)
                        {
                            cell.ReadOnly = false;
                            cell.QuickTableEditingInfo = new TableEditingInfo()
                            {
                                ControlType = ControlType.TextBox,
                                Settings = new SettingItemDouble("0.#", default, sortIndex: 0)
                                {
                                    Increment = 0.1,
                                    DecimalPlaces = 2,
                                    UseTradingNumeric = true
                                }
                            };
                        }
                        else
                        {
                            cell.ReadOnly = true;
                            cell.QuickTableEditingInfo = null;
                        }
                    }
                }
            }

            // ExpirationDate
            if (rThExpirationDateValue != null)
            {
                for (int quickEditCell = 0; quickEditCell < rThExpirationDateValue.cells.Count; quickEditCell++)
                {
                    TableCell cell = rThExpirationDateValue.cells[quickEditCell];
                    int indexExpDate = quickEditCell - 3;
                    if (indexExpDate >= 0 && indexExpDate < SelectedRootItem.ExpDates.Count)
                    {
                        // The expiry editor is a date-and-time text box. AssignValueCell then
                        // calls ApplyExpDates and requests a full rebuild.
                        if (SelectedRootItem.ExpDates[indexExpDate].ItemType == ForwardCurveExpDateItemType.Custom)
                        {
                            cell.ReadOnly = false;
                            cell.QuickTableEditingInfo = new TableEditingInfo()
                            {
                                ControlType = ControlType.TextBox,
                                Settings = new SettingItemDateTime(LocKeys.Indicator_th_Yiedl_Expire, default, sortIndex: 0)
                                {
                                    Format = DatePickerFormat.DateAndTimeWithoutDropDown
                                }
                            };
                        }
                        else
                        {
                            cell.ReadOnly = true;
                            cell.QuickTableEditingInfo = null;
                        }
                    }
                }
            }
        }
    }
}
