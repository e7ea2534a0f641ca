/*
 * Writes the panel's state into the platform's settings list and restores it from one. The getter
 * appends a hidden Contracts group holding, for each open root, its identity, fair-price flag,
 * spot symbol and custom expiries (date and price). It then adds top-level items for the expiry
 * limit, curve type, input data, view type, the three history dates with their switches, and the
 * selected root index. The setter reads the same items back, reopening each root through OpenRoot
 * and recreating its custom expiries. SettingsToLayout returns the same list without the Contracts
 * group.
 */
namespace ForwardCurvePanel
{
    using global::ForwardCurvePanel.BusinessObjects;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using TradingPlatform.BusinessLayer;

    public partial class ForwardCurvePanel
    {
        public override IList<SettingItem> Settings
        {
            get
            {
                // Items are appended to the list that base.Settings returns, so the base items
                // come first.
                IList<SettingItem> settings = base.Settings;

                var grpSettings = new List<SettingItem>();
                // There is one group per root, in settings_roots order; the saved selected index
                // refers to this order.
                for (int i = 0; i < settings_roots.Roots.Count; i++)
                {
                    var root = settings_roots.Roots[i];
                    // The per-root list is created before the expiry group is appended below, so
                    // ExpirationDates is always its last child.
                    var chartSettings = new List<SettingItem>()
                    {
                        new SettingItemString(LocKeys.ForwardCurveSettings_String_Root, root.Root, sortIndex: 0),
                        new SettingItemString(LocKeys.ForwardCurveSettings_String_ExchangeID, root.ExchangeID, sortIndex: 0),
                        new SettingItemString(LocKeys.ForwardCurveSettings_String_ConnectionID, root.ConnectionID, sortIndex: 0),
                        new SettingItemBoolean(LocKeys.ForwardCurveSettings_Boolean_ShowFairPrice, root.ShowFairPrice, sortIndex: 0),
                        new SettingItemSymbol(LocKeys.ForwardCurveSettings_SpotSymbol, root.CustomSpotSymbol, sortIndex: 0)
                    };
                    grpSettings.Add(new SettingItemGroup(LocKeys.ForwardCurveSettings_Group_ChartSettings, chartSettings, sortIndex: 0)
                    {
                        VisibilityMode = VisibilityMode.Hidden
                    });

                    var items = new List<SettingItem>();
                    foreach (var item in root.ExpDates)
                    {
                        // Only custom expiries are written, each as a hidden group holding its
                        // date and price; other expiries are not stored.
                        if (item.ItemType == ForwardCurveExpDateItemType.Custom)
                        {
                            var expDate = new List<SettingItem>()
                            {
                                new SettingItemDateTime(LocKeys.ForwardCurveSettings_String_ExpDate, item.ExpDate, sortIndex: 0),
                                new SettingItemDouble(LocKeys.Indicator_thPrice, item.Price, sortIndex: 0)
                            };
                            items.Add(new SettingItemGroup(LocKeys.Indicator_row, expDate, sortIndex: 0)
                            {
                                VisibilityMode = VisibilityMode.Hidden
                            });
                        }
                    }
                    chartSettings.Add(
                        new SettingItemGroup(LocKeys.ForwardCurveSettings_Group_ExpirationDates, items, sortIndex: 0)
                        {
                            VisibilityMode = VisibilityMode.Hidden
                        });
                }
                settings.Add(
                    new SettingItemGroup(LocKeys.ForwardCurveSettings_Group_Contracts, grpSettings, sortIndex: 0)
                    {
                        VisibilityMode = VisibilityMode.Hidden
                    });

                // This is the only visible item here. It updates while being dragged, cannot go
                // below 2, and OnAsyncTimer passes it to CorrectSymbolsFromParameters.
                settings.Add(
                    new SettingItemInteger(LocKeys.ForwardCurveSettings_Integer_LimitExpDatesAmount, ForwardCurveSettings.LimitExpDatesAmount, sortIndex: 100)
                    {
                        ValueChangingBehavior = SettingItemValueChangingBehavior.OnValueDragging,
                        Text = loc._(LocKeys.ForwardCurveSettings_LimitExpDatesAmount, application: PluginKeys.GetLocKey()),
                        VisibilityMode = VisibilityMode.Visible,
                        Minimum = 2
                    });
                // Enum settings are stored as integers and cast back in the setter.
                settings.Add(
                    new SettingItemInteger(LocKeys.ForwardCurveSettings_CurveType, (int)ForwardCurveSettings.CurveType, sortIndex: 0)
                    {
                        VisibilityMode = VisibilityMode.Hidden,
                    });
                settings.Add(
                    new SettingItemInteger(LocKeys.ForwardCurveSettings_InputData, (int)ForwardCurveSettings.InputData, sortIndex: 0)
                    {
                        VisibilityMode = VisibilityMode.Hidden,
                    });
                settings.Add(
                    new SettingItemInteger(LocKeys.ForwardCurveSettings_PanelViewType, (int)PanelViewType, sortIndex: 0)
                    {
                        VisibilityMode = VisibilityMode.Hidden,
                    });

                settings.Add(
                    new SettingItemBoolean(LocKeys.ForwardCurveSettings_Boolean_HistoryDate1Enabled, ForwardCurveSettings.HistoryDate1Enabled, sortIndex: 0)
                    {
                        VisibilityMode = VisibilityMode.Hidden,
                    });
                settings.Add(
                    new SettingItemBoolean(LocKeys.ForwardCurveSettings_Boolean_HistoryDate2Enabled, ForwardCurveSettings.HistoryDate2Enabled, sortIndex: 0)
                    {
                        VisibilityMode = VisibilityMode.Hidden,
                    });
                settings.Add(
                    new SettingItemBoolean(LocKeys.ForwardCurveSettings_Boolean_HistoryDate3Enabled, ForwardCurveSettings.HistoryDate3Enabled, sortIndex: 0)
                    {
                        VisibilityMode = VisibilityMode.Hidden,
                    });
                settings.Add(
                    new SettingItemDateTime(LocKeys.ForwardCurveSettings_HistoryDate1, ForwardCurveSettings.HistoryDate1, sortIndex: 0)
                    {
                        VisibilityMode = VisibilityMode.Hidden,
                    });
                settings.Add(
                    new SettingItemDateTime(LocKeys.ForwardCurveSettings_HistoryDate2, ForwardCurveSettings.HistoryDate2, sortIndex: 0)
                    {
                        VisibilityMode = VisibilityMode.Hidden,
                    });
                settings.Add(
                    new SettingItemDateTime(LocKeys.ForwardCurveSettings_HistoryDate3, ForwardCurveSettings.HistoryDate3, sortIndex: 0)
                    {
                        VisibilityMode = VisibilityMode.Hidden,
                    });
                // The index is written only when a root is selected; without it, loading keeps the
                // selection left by the last OpenRoot.
                if (SelectedRootItem != null)
                {
                    settings.Add(
                        new SettingItemInteger(LocKeys.ForwardCurveSettings_Selected_Indicator, settings_roots.Roots.IndexOf(SelectedRootItem), sortIndex: 0)
                        {
                            VisibilityMode = VisibilityMode.Hidden,
                        });
                }
                return settings;
            }
            set
            {
                // Base applies its own items first. Each item below is applied only when present,
                // so a partial list keeps the current values for anything missing.
                base.Settings = value;

                // A single try covers all the scalar items, so a bad value skips the items after
                // it but not the root restore below.
                try
                {
                    var limExpDatesAmount = value.GetItemByName(LocKeys.ForwardCurveSettings_Integer_LimitExpDatesAmount);
                    if (limExpDatesAmount != null)
                    {
                        ForwardCurveSettings.LimitExpDatesAmount = (int)limExpDatesAmount.Value;
                    }

                    var curveType = value.GetItemByName(LocKeys.ForwardCurveSettings_CurveType);
                    if (curveType != null)
                    {
                        ForwardCurveSettings.CurveType = (ForwardCurvePanelCurveType)(int)curveType.Value;
                        // The combo box is synced by matching the stored integer against each
                        // ComboItem value; no match gives a null selection.
                        mnuCurveType.SelectedItem = mnuCurveType.Items.FirstOrDefault(x => x.Value.Equals((int)ForwardCurveSettings.CurveType));
                    }

                    var inputData = value.GetItemByName(LocKeys.ForwardCurveSettings_InputData);
                    if (inputData != null)
                    {
                        ForwardCurveSettings.InputData = (ForwardCurvePanelInputData)(int)inputData.Value;
                        mnuInputData.SelectedItem = mnuInputData.Items.FirstOrDefault(x => x.Value.Equals((int)ForwardCurveSettings.InputData));
                    }

                    var panelViewType = value.GetItemByName(LocKeys.ForwardCurveSettings_PanelViewType);
                    if (panelViewType != null)
                    {
                        PanelViewType = (ForwardCurvePanelViewType)(int)panelViewType.Value;
                        mnuPanelViewType.SelectedItem = mnuPanelViewType.Items.FirstOrDefault(x => x.Value.Equals((int)PanelViewType));
                    }

                    var hdE1 = value.GetItemByName(LocKeys.ForwardCurveSettings_Boolean_HistoryDate1Enabled);
                    if (hdE1 != null)
                    {
                        ForwardCurveSettings.HistoryDate1Enabled = (bool)hdE1.Value;
                    }
                    var hdE2 = value.GetItemByName(LocKeys.ForwardCurveSettings_Boolean_HistoryDate2Enabled);
                    if (hdE2 != null)
                    {
                        ForwardCurveSettings.HistoryDate2Enabled = (bool)hdE2.Value;
                    }
                    var hdE3 = value.GetItemByName(LocKeys.ForwardCurveSettings_Boolean_HistoryDate3Enabled);
                    if (hdE3 != null)
                    {
                        ForwardCurveSettings.HistoryDate3Enabled = (bool)hdE3.Value;
                    }
                    var hd1 = value.GetItemByName(LocKeys.ForwardCurveSettings_HistoryDate1);
                    if (hd1 != null)
                    {
                        ForwardCurveSettings.HistoryDate1 = (DateTime)hd1.Value;
                    }
                    var hd2 = value.GetItemByName(LocKeys.ForwardCurveSettings_HistoryDate2);
                    if (hd2 != null)
                    {
                        ForwardCurveSettings.HistoryDate2 = (DateTime)hd2.Value;
                    }
                    var hd3 = value.GetItemByName(LocKeys.ForwardCurveSettings_HistoryDate3);
                    if (hd3 != null)
                    {
                        ForwardCurveSettings.HistoryDate3 = (DateTime)hd3.Value;
                    }
                }
                catch (Exception ex)
                {
                    Core.Instance.Loggers.Log(ex);
                }

                // Roots are restored one group at a time, each inside its own try, so a malformed
                // group is logged and skipped without stopping the rest.
                if (value.GetItemByPath(LocKeys.ForwardCurveSettings_Group_Contracts) is SettingItemGroup allCharts)
                {
                    foreach (var chart in ((List<SettingItem>)allCharts.Value))
                    {
                        if (chart is SettingItemGroup chartGroup)
                        {
                            List<SettingItem> chartSettings = (List<SettingItem>)chartGroup.Value;

                            try
                            {
                                string root = (string)(chartSettings.GetItemByPath(LocKeys.ForwardCurveSettings_String_Root).Value);
                                string exchangeid = (string)(chartSettings.GetItemByPath(LocKeys.ForwardCurveSettings_String_ExchangeID).Value);
                                string connectionid = (string)(chartSettings.GetItemByPath(LocKeys.ForwardCurveSettings_String_ConnectionID).Value);
                                bool showFairPrice = (bool)(chartSettings.GetItemByPath(LocKeys.ForwardCurveSettings_Boolean_ShowFairPrice).Value);
                                Symbol customSpotSymbol = (Symbol)(chartSettings.GetItemByPath(LocKeys.ForwardCurveSettings_SpotSymbol).Value);

                                // A group without a root or connection is skipped, the same guard
                                // PanelSymbol_ItemSelectedSymbol applies.
                                if (!string.IsNullOrEmpty(root) && !string.IsNullOrEmpty(connectionid))
                                {
                                    // OpenRoot selects the root, and for a newly added root it
                                    // also starts a history reload for that root; an already open
                                    // root is reused.
                                    var rootItem = OpenRoot(root, exchangeid, connectionid);
                                    if (rootItem != null)
                                    {
                                        rootItem.ShowFairPrice = showFairPrice;

                                        if (chartSettings.GetItemByName(LocKeys.ForwardCurveSettings_Group_ExpirationDates) is SettingItemGroup expirationDates)
                                        {
                                            foreach (var date in (List<SettingItem>)expirationDates.Value)
                                            {
                                                if (date is SettingItemGroup dateGroup)
                                                {
                                                    List<SettingItem> dateSettings = (List<SettingItem>)dateGroup.Value;
                                                    double price = (double)(dateSettings.GetItemByPath(LocKeys.Indicator_thPrice).Value);
                                                    DateTime expDate = (DateTime)(dateSettings.GetItemByPath(LocKeys.ForwardCurveSettings_String_ExpDate).Value);
                                                    // AddExpDate(null) creates an expiry that is then
                                                    // given the stored price and date; a null return
                                                    // skips that entry.
                                                    var customItem = rootItem.AddExpDate(null);
                                                    if (customItem != null)
                                                    {
                                                        customItem.SetPrice(price);
                                                        customItem.SetExpDate(expDate);
                                                    }
                                                }
                                            }
                                        }

                                        // ApplyExpDates runs once after all custom expiries have
                                        // been added, and the spot symbol is assigned after that.
                                        rootItem.ApplyExpDates();

                                        rootItem.CustomSpotSymbol = customSpotSymbol;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Core.Instance.Loggers.Log(ex);
                            }
                        }
                    }
                }
                // A full rebuild runs on the next timer tick.
                NeedUpdate_ChartData = true;

                // The selection is restored by position. An index at or past the root count is
                // ignored, leaving the last opened root selected.
                if (value.GetItemByName(LocKeys.ForwardCurveSettings_Selected_Indicator) is SettingItemInteger item && (int)item.Value < settings_roots.Roots.Count)
                {
                    SelectedRootItem = settings_roots.Roots[(int)item.Value];
                }
            }
        }

        /// <summary>
        /// Layouts keep the panel options but drop the Contracts group, so a layout carries no open
        /// roots or custom expiries.
        /// </summary>
        public override IList<SettingItem> SettingsToLayout
        {
            get
            {
                IList<SettingItem> settings = base.SettingsToLayout;
                try
                {
                    if (settings.GetItemByName(LocKeys.ForwardCurveSettings_Group_Contracts) is SettingItemGroup group)
                    {
                        settings.Remove(group);
                    }
                }
                catch (Exception ex)
                {
                    Core.Instance.Loggers.Log(ex);
                }
                return settings;
            }
        }
    }
}
