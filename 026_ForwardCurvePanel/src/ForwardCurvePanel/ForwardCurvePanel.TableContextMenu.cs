/*
 * Builds the context menu for a point on the forward-curve chart. The series Tag must be a root
 * and the point Tag an expiry; otherwise null is returned. A custom expiry in Prices input mode
 * gets price and expiry editors, which open the platform's small settings dialog beside the point.
 * Every point also gets an item that passes the expiry to AddExpDate and one that removes it;
 * removal is enabled only for custom expiries. Edits go through the expiry's setters and then
 * refresh the chart.
 */
namespace ForwardCurvePanel
{
    using global::ForwardCurvePanel.BusinessObjects;

    using System;
    using System.Drawing;

    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Utils;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.ForwardCurve;
    using TradingPlatform.PresentationLayer.Renderers.Chart;

    public partial class ForwardCurvePanel
    {
        private NativeContextMenu GetChartContextMenu(ForwardCurveTerceraChartXYSeries series, TerceraXYSeriesModifyableData xydata)
        {
            try
            {
                if (series.Tag is not ForwardCurveRootItem rootParent)
                {
                    return null;
                }
                if (xydata.Tag is not ForwardCurveExpDateItem expDate)
                {
                    return null;
                }

                // The menu starts at the mouse position and is then moved to 15 px right of and 10
                // px above the data point, so the dialog opens beside it.
                var pos = Window.Mouse.Position;

                if (xydata != null)
                {
                    double hscreen = ChartRenderer.MainWindow.PointsConverter.GetScreenY(xydata.y) - 10;
                    double wscreen = ChartRenderer.MainWindow.PointsConverter.GetScreenX(xydata.x) + 15;
                    pos = ChartRenderer.PointToScreen((int)wscreen, (int)hscreen);
                }

                var menu = new NativeContextMenu();
                // Editing is offered only in Prices input mode, which matches UpdateChartData
                // making the chart read-only in every other mode.
                if (expDate.ItemType == ForwardCurveExpDateItemType.Custom && ForwardCurveSettings.InputData == ForwardCurvePanelInputData.Prices)
                {
                    menu.Items.Add(new NativeMenuItem()
                    {
                        Text = loc._(LocKeys.Indicator_thPrice, application: PluginKeys.GetLocKey()),
                        ClickType = NativeMenuClickType.MouseUp,
                        Action = (NativeMenuItem menuItem) =>
                        {
                            // In term structure mode the dialog edits annualised basis in 0.01
                            // steps with two decimals. In price mode it starts from the price
                            // rounded to tick size and steps by the tick size.
                            var cyncedSetting = new SettingItemDouble(LocKeys.ForwardCurveSettings_thPrice,
                                ForwardCurveSettings.CurveType == ForwardCurvePanelCurveType.TermStructure ? expDate.BasisPercentPA : expDate.Symbol.RoundPriceToTickSize(expDate.Price), 0)
                            {
                                UseTradingNumeric = true
                            };
                            if (ForwardCurveSettings.CurveType == ForwardCurvePanelCurveType.TermStructure)
                            {
                                cyncedSetting.Increment = 0.01;
                                cyncedSetting.DecimalPlaces = 2;
                            }
                            else
                            {
                                cyncedSetting.Increment = expDate.Symbol.TickSize;
                                cyncedSetting.DecimalPlaces = CoreMath.GetValuePrecision((decimal)cyncedSetting.Increment);
                            }

                            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
                            {
                                Name = PluginKeys.SettingsDialogGuid,
                                Parameters = new PluginParameters()
                                    .Add(PluginKeys.ParameterSizeGuid, new Size(110, 30))
                                    .Add(PluginKeys.DefaultPositionParameterName, pos)
                                    .Add(PluginKeys.SettingsParameterName, cyncedSetting)
                                .Add(PluginKeys.CustomParameterActionName, new Action<object>((object v) =>
                                {
                                    // A term structure value is converted back into a price,
                                    // rounded to the tick size, stored, and then the chart is
                                    // fully rebuilt.
                                    if (v is double doubleValue)
                                    {
                                        if (ForwardCurveSettings.CurveType == ForwardCurvePanelCurveType.TermStructure)
                                        {
                                            doubleValue = expDate.GetPriceFromBasis(doubleValue);
                                        }
                                        expDate.SetPrice(expDate.Symbol.RoundPriceToTickSize(doubleValue));
                                        UpdateChartData(true);
                                    }
                                }))
                            });
                        }
                    });
                    menu.Items.Add(new NativeMenuItem()
                    {
                        Text = loc._(LocKeys.Indicator_thExpiry, application: PluginKeys.GetLocKey()),
                        ClickType = NativeMenuClickType.MouseUp,
                        Action = (NativeMenuItem menuItem) =>
                        {
                            var cyncedSetting = new SettingItemDateTime(LocKeys.Indicator_th_Yiedl_Expire_date, expDate.ExpDate, sortIndex: 0)
                            {
                                Format = DatePickerFormat.DateAndTimeWithoutDropDown
                            };
                            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
                            {
                                Name = PluginKeys.SettingsDialogGuid,
                                Parameters = new PluginParameters()
                                    .Add(PluginKeys.ParameterSizeGuid, new Size(110, 30))
                                    .Add(PluginKeys.DefaultPositionParameterName, pos)
                                    .Add(PluginKeys.SettingsParameterName, cyncedSetting)
                                    .Add(PluginKeys.CustomParameterActionName, new Action<object>((object v) =>
                                    {
                                        if (v is DateTime dateTimeValue)
                                        {
                                            // A new date reapplies the root's expiries and
                                            // requests a full rebuild, since x positions depend on
                                            // expiry dates.
                                            expDate.SetExpDate(dateTimeValue);
                                            rootParent.ApplyExpDates();
                                            NeedUpdate_ChartData = true;
                                        }
                                    }))
                            });
                        }
                    });
                    menu.Items.Add(new NativeMenuSeparator());
                }
                menu.Items.Add(new NativeMenuItem()
                {
                    Text = loc._(LocKeys.Indicator_mnuContactSettings, application: PluginKeys.GetLocKey()),
                    ClickType = NativeMenuClickType.MouseUp,
                    Action = (NativeMenuItem menuItem) =>
                    {
                        // Passes the clicked expiry to the root's AddExpDate, then requests a full
                        // rebuild.
                        rootParent.AddExpDate(expDate);
                        NeedUpdate_ChartData = true;
                    }
                });

                menu.Items.Add(new NativeMenuItem()
                {
                    Text = loc._(LocKeys.Indicator_context_Delete_column, application: PluginKeys.GetLocKey()),
                    ClickType = NativeMenuClickType.MouseUp,
                    Enabled = expDate.ItemType == ForwardCurveExpDateItemType.Custom,
                    Action = (NativeMenuItem menuItem) =>
                    {
                        rootParent.RemoveExpDate(expDate);
                        NeedUpdate_ChartData = true;
                    }
                });
                return menu;
            }
            catch (Exception ex)
            {
                // A failure is logged and null is returned, the same result as a point without the
                // expected tags.
                Core.Instance.Loggers.Log(ex);
                return null;
            }
        }
    }
}
