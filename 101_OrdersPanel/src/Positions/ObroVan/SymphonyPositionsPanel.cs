/*
 * Builds a positions panel that adds three items to the inherited table's context menu: a
 * close-position submenu built from product codes, a remove-from-list request and a break-even
 * action. Initialize must run first, because it creates the menu items that ShowContextMenu later
 * fills and enables each time the menu opens. ShowContextMenu reads the selected positions that
 * are not closed and rebuilds the close submenu from the first position's comma-separated product
 * code entry. It enables items by selection count, gross PnL and whether a connection with
 * VendorName "Symphony" is connected. Each click re-reads the selection, or looks up the
 * connection, before acting.
 */
using OrdersPanel.Positions;
using OrdersPanel.Positions.Extensions;
using OrdersPanel.Positions.ObroVan.TableItems;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace OrdersPanel.Positions.ObroVan
{
    /// <summary>
    /// Implements the <see cref="PositionsPanel"/> for the Symphony connection.
    /// </summary>
    public sealed class SymphonyPositionsPanel : PositionsPanel
    {
        #region Methods

        /// <summary>
        /// Provides the information about the Panel.
        /// </summary>
        /// <returns> Panel information </returns>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = C.SymphonyOrdersPanel,
                Title = loc.key(C.SymphonyOrdersPanel),
                FolderName = C.OrdersPanelIndicatorName,
                DefaultsFolderName = C.OrdersPanel,
                TemplateName = C.SymphonyOrdersPanel,
                Group = PluginGroup.Trading,
                ShortName = Constants.SymphonyOrderPanelName,
                SortIndex = 10,
                HelpURL = C.HelpUrl,
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel)
                {
                    BrowserUsageType = BrowserUsageType.Kendo
                },
                CustomProperties = new Dictionary<string, object>
                {
                    { C.RequiredTickSizeSourceProperty, true }
                }
            };
        }

        #endregion Methods

        private const string _symphony = "Symphony";
        /// <summary>
        /// The menu items are kept in fields because ShowContextMenu changes their Items, Text and
        /// Enabled on every opening; they stay null until Initialize runs.
        /// </summary>
        private NativeMenuItem _closePositionMenu;
        private NativeMenuItem _removeFromListMenu;
        private NativeMenuItem _breakEvenMenu;

        #region Overrides

        /// <inheritdoc />
        public override void Initialize()
        {
            // The inherited setup runs before anything below, which then uses this.table and
            // this.contextMenuManager.
            base.Initialize();

            //create context menu items
            this._closePositionMenu = new NativeMenuItem
            {
                Text = loc._(Constants.ClosePositionViaMenu),
            };

            // The close item gets no Action here; its clickable entries are the child items that
            // ShowContextMenu adds.
            this.table.ContextMenuItems.Add(this._closePositionMenu);

            this._removeFromListMenu = new NativeMenuItem
            {
                Text = loc._(Constants.RemoveFromList),
                Action = this.OnRemoveFromList
            };
            this.table.ContextMenuItems.Add(this._removeFromListMenu);

            this._breakEvenMenu = new NativeMenuItem
            {
                Text = loc._(Constants.BreakEven),
                Action = this.OnBreakEvenMenuItemClick
            };
            this.table.ContextMenuItems.Add(this._breakEvenMenu);

            //set columns for symphony table
            this.table.ShowTotal = true;//Show total trade property
            // Totals are switched on by column index, so these lines depend on the column order;
            // inserting or moving columns earlier in the list would put totals on other columns.
            this.table.columns[10].ShowTotal = true;
            this.table.columns[11].ShowTotal = true;
            this.table.columns[12].ShowTotal = true;

            //disable session pnl reset menu.
            this.contextMenuManager.ResetSessionPNLMenuItem.Visible = false;
        }

        /// <summary>
        /// Provides an associated table item.
        /// </summary>
        protected override TableItem AssociatedTableItem => new SymphonyPositionTableItem();

        /// <inheritdoc/>
        protected override PositionTableItem CreateTableItem(Position position)
        {
            return new SymphonyPositionTableItem(position);
        }

        /// <inheritdoc /> 
        protected override void ShowContextMenu(NativeContextMenu contextMenu)
        {
            // The selection excludes ClosedPosition rows, so every count below refers only to open
            // positions.
            List<Position> positions = this.table.GetSelectedPositions();
            try
            {
                // The submenu list is replaced on every opening so that entries from an earlier
                // selection do not pile up.
                this._closePositionMenu.Items = new List<NativeMenuItem>();
                var _closePositionMenuText = loc._(Constants.ClosePositionViaMenu);

                // Only the first selected position's product codes are read; with several
                // selected, the entries are still built but the parent item is disabled below.
                if (positions.Count > 0
                    && positions[0].AdditionalInfo != null
                    && positions[0].AdditionalInfo.TryGetItem(AdditionalInfoKeys.ProductCode, out AdditionalInfoItem productCodes))
                {
                    // For example, a value "X,Y" yields two child entries, X and Y, and a value
                    // with no comma yields a single entry.
                    var splitAdditionalInfo = productCodes.Value.ToString().Split(',');
                    if (splitAdditionalInfo.Length > 0)
                    {
                        foreach (var splitItem in splitAdditionalInfo)
                        {
                            var threadMenuItem = new NativeMenuItem
                            {
                                Text = splitItem,
                                Action = new NativeMenuItemHandler((item) =>
                                {
                                    // Each lambda captures its own splitItem, because foreach
                                    // variables are per iteration in C#, so a click passes that
                                    // entry's text as the close type.
                                    this.ClosePositionViaMenu(splitItem);
                                }),
                            };
                            this._closePositionMenu.Items.Add(threadMenuItem);
                        }
                    }
                }
                this._closePositionMenu.Text = _closePositionMenuText;
                this._closePositionMenu.Enabled = positions.Count == 1;
                // Break-even needs exactly one selected position with a known, positive gross PnL;
                // for example, GrossPnL 12.5 enables it, while 0 or null disables it.
                this._breakEvenMenu.Enabled = positions.Count == 1 && positions[0].GrossPnL != null && positions[0].GrossPnL.Value > 0;
            }
            catch (Exception ex)
            {
                // Errors while building these items are logged and not rethrown, so the menu still
                // opens.
                Core.Instance.Loggers.Log(ex);
            }
            try
            {
                // OnRemoveFromList repeats this same connection lookup when it is clicked, because
                // the connection may have changed since the menu opened.
                this._removeFromListMenu.Enabled = Core.Instance.Connections.Connected.FirstOrDefault(c => c.VendorName == "Symphony") != null;
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
            // The base call runs after the item states above have been set.
            base.ShowContextMenu(contextMenu);
        }

        #endregion Overrides

        /// <summary>
        /// Reads the selection again when clicked instead of using the one from when the menu
        /// opened, and does nothing unless exactly one open position is selected.
        /// </summary>
        private void ClosePositionViaMenu(string type)
        {
            //get selected positions from the table, excluding any closed positions
            List<Position> positions = this.table.GetSelectedPositions();
            //make sure there's exactly one position selected
            if (positions == null || positions.Count != 1)
            {
                return;
            }

            // The plugin receives the position and the chosen type as parameters; the marker joins
            // the submit-close command text with the position Id, so it is specific to that
            // position.
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = C.OrdersPanelIndicatorName,
                Parameters = new PluginParameters(C.CommandParameter, positions[0])
                    .Add(C.Type, type),
                Marker = $"{C.SubmitClosePositionCommand}" + positions[0].Id,
            });
        }

        /// <summary>
        /// Asks for confirmation, then runs break-even on a background task. If the position has a
        /// product code, it is passed as a selector setting; otherwise settings stays null.
        /// </summary>
        private void OnBreakEvenMenuItemClick(NativeMenuItem item)
        {
            //get selected positions from the table, excluding any closed positions
            List<Position> positions = this.table.GetSelectedPositions();
            //make sure there's exactly one position selected
            if (positions == null || positions.Count != 1)
            {
                return;
            }

            Position position = positions[0];

            List<SettingItem> settings = null;
            if (position.AdditionalInfo != null && position.AdditionalInfo.TryGetItem(AdditionalInfoKeys.ProductCode, out var productCode))
            {
                // The selector holds the product code, cast to string, as its selected value, with
                // an empty list of options.
                settings = new List<SettingItem>
                {
                    new SettingItemSelectorLocalized(AdditionalInfoKeys.ProductCode, new SelectItem(string.Empty, (string)productCode.Value), new List<SelectItem>(), 0)
                };
            }

            var message = string.Format(loc.key(C.BreakEvenMessage), position.Symbol);
            Application.Instance.Notifications.ShowConfirmation(
                message,
                okDelegate: result =>
                {
                    // Only a Yes result goes ahead; the position and settings used are the ones
                    // captured when the confirmation was shown.
                    if (result == MessageBoxResult.Yes)
                    {
                        // Run the break even operation asynchronously to avoid blocking the UI thread
                        Task.Run(() => Core.Instance.AdvancedTradingOperations.BreakEven(position, settings, C.SymphonyOrdersPanel));
                    }
                },
                title: C.ConfirmationRequired);
        }

        /// <summary>
        /// Sends a ClosePositionRequestParameters with a null Position to the matching connected
        /// connection on a background task; if no such connection is connected, it does nothing.
        /// </summary>
        private void OnRemoveFromList(NativeMenuItem nativeMenuItem)
        {
            var connection = Core.Instance.Connections.Connected.FirstOrDefault(c => c.VendorName == "Symphony");
            if (connection == null)
                return;

            // Run this request asynchronously to avoid blocking the UI thread
            Task.Factory.StartNew(() =>
            {
                Core.Instance.SendCustomRequest(connection.Id, new ClosePositionRequestParameters { Position = null });
            });
        }
    }
}
