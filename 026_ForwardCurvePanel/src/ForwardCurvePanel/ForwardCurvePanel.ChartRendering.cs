/*
 * Loads daily closes at up to three user-chosen history dates for each forward contract and its
 * spot symbol, and opens the contract settings dialog for a root. ReloadHistoricalData cancels any
 * running load and starts AssignCloses on a worker task. AssignCloses clears the history fields,
 * requests one daily history per non-custom expiry, writes closes into HistoryValue1..3 and
 * HistoryLastValue1..3, and then rescales the chart. While a load runs, thAssignCloses is
 * non-null, and OnAsyncTimer uses that to blink the history button. OpenContractSettings gives the
 * dialog a callback that writes the edited options back to the root.
 */
namespace ForwardCurvePanel
{
    using global::ForwardCurvePanel.BusinessObjects;

    using System;
    using System.Drawing;
    using System.Threading;
    using System.Threading.Tasks;

    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Renderers.Chart;

    public partial class ForwardCurvePanel
    {
        private void ReloadHistoricalData(ForwardCurveRootItem rootParent = null)
        {
            // Cancelling the previous source stops an earlier load between contracts, because
            // AssignCloses checks its token after each one. The new source then belongs to this
            // load only.
            CancellationTokenSource?.Cancel();
            CancellationTokenSource = new CancellationTokenSource();
            var token = CancellationTokenSource.Token;
            // Because the token is also passed to StartNew, a load cancelled before the task
            // starts never runs AssignCloses. The task stays in thAssignCloses until AssignCloses
            // clears it in its finally block.
            thAssignCloses = Task.Factory.StartNew(() =>
            {
                AssignCloses(token, rootParent);
            }, token);
        }
        /// <summary>
        /// When rootParent is null, every open root is reset and fetched; otherwise only the
        /// expiries of that one root are.
        /// </summary>
        private void AssignCloses(CancellationToken cancellationToken, ForwardCurveRootItem rootParent = null)
        {
            try
            {
                // Starting at MaxValue lets Math.Min pick the earliest enabled history date; if no
                // date is enabled, the value stays MaxValue.
                var startDate = DateTime.MaxValue;

                if (ForwardCurveSettings.HistoryDate1Enabled)
                {
                    startDate = new DateTime(Math.Min(startDate.Ticks, ForwardCurveSettings.HistoryDate1.Ticks), DateTimeKind.Utc);
                }
                if (ForwardCurveSettings.HistoryDate2Enabled)
                {
                    startDate = new DateTime(Math.Min(startDate.Ticks, ForwardCurveSettings.HistoryDate2.Ticks), DateTimeKind.Utc);
                }
                if (ForwardCurveSettings.HistoryDate3Enabled)
                {
                    startDate = new DateTime(Math.Min(startDate.Ticks, ForwardCurveSettings.HistoryDate3.Ticks), DateTimeKind.Utc);
                }

                // The same approach picks the latest enabled date, and the value stays MinValue
                // when none is enabled. Example: with dates 1 and 3 enabled at day 10 and day 20,
                // startDate is day 10 and endDate is day 20.
                var endDate = DateTime.MinValue;
                if (ForwardCurveSettings.HistoryDate1Enabled)
                {
                    endDate = new DateTime(Math.Max(endDate.Ticks, ForwardCurveSettings.HistoryDate1.Ticks), DateTimeKind.Utc);
                }
                if (ForwardCurveSettings.HistoryDate2Enabled)
                {
                    endDate = new DateTime(Math.Max(endDate.Ticks, ForwardCurveSettings.HistoryDate2.Ticks), DateTimeKind.Utc);
                }
                if (ForwardCurveSettings.HistoryDate3Enabled)
                {
                    endDate = new DateTime(Math.Max(endDate.Ticks, ForwardCurveSettings.HistoryDate3.Ticks), DateTimeKind.Utc);
                }

                // The reset runs before the early return below, so switching off every history
                // date clears the old values. NaN is what the table and chart render as an empty
                // value.
                foreach (var root in settings_roots.Roots)
                {
                    if (rootParent == null || rootParent == root)
                    {
                        foreach (var expDate in root.ExpDates)
                        {
                            expDate.HistoryValue1 = expDate.HistoryValue2 = expDate.HistoryValue3 = double.NaN;
                            expDate.HistoryLastValue1 = expDate.HistoryLastValue2 = expDate.HistoryLastValue3 = double.NaN;
                        }
                    }
                }

                if (startDate == DateTime.MaxValue || endDate == DateTime.MinValue)
                {
                    return;
                }

                // The range is widened by one day on each side so that bars on the boundary dates
                // fall inside the request. The end is clamped to current UTC so no future range is
                // requested. Example: day 10..day 20 becomes day 9..day 21, or day 9..now if now
                // is earlier.
                startDate = startDate.AddDays(-1);
                endDate = endDate.AddDays(1);
                if (endDate > Core.Instance.TimeUtils.DateTimeUtcNow)
                {
                    endDate = Core.Instance.TimeUtils.DateTimeUtcNow;
                }

                // spotHistory is kept across expiries and re-requested only when the spot symbol
                // differs from the last one fetched, so consecutive expiries sharing a spot symbol
                // reuse one request.
                HistoricalData spotHistory = null;
                for (int i = 0; i < settings_roots.Roots.Count; i++)
                {
                    if (rootParent == null || rootParent == settings_roots.Roots[i])
                    {
                        for (int j = 0; j < settings_roots.Roots[i].ExpDates.Count; j++)
                        {
                            var expDate = settings_roots.Roots[i].ExpDates[j];

                            // Custom expiries never request history, so their history values stay
                            // NaN.
                            if (expDate.ItemType != ForwardCurveExpDateItemType.Custom)
                            {
                                var s = expDate.Symbol;
                                // Each request asks for daily bars and blocks this worker thread;
                                // the token lets a newer reload abandon it.
                                var history = s.GetHistory(new HistoryRequestParameters()
                                {
                                    Symbol = expDate.Symbol,
                                    Aggregation = new HistoryAggregationTime(Period.DAY1, expDate.Symbol.HistoryType),
                                    CancellationToken = cancellationToken,
                                    FromTime = startDate,
                                    ToTime = endDate
                                });
                                // An empty contract history leaves all six values of this expiry
                                // as NaN, including the spot values.
                                if (history.Count > 0)
                                {
                                    if (ForwardCurveSettings.HistoryDate1Enabled)
                                    {
                                        // GetIndexByTime returns a fractional index counted from
                                        // the first bar. It is rounded to the nearest bar and
                                        // range-checked, so a date outside the loaded bars leaves
                                        // NaN instead of indexing out of range. Example: an index
                                        // of 4.6 reads bar 5, but only if the history holds at
                                        // least 6 bars.
                                        double index = history.GetIndexByTime(ForwardCurveSettings.HistoryDate1.Ticks, SeekOriginHistory.Begin);
                                        if (index >= 0 && Math.Round(index) < history.Count)
                                        {
                                            expDate.HistoryValue1 = history[(int)Math.Round(index), SeekOriginHistory.Begin][PriceType.Close];
                                        }
                                    }
                                    if (ForwardCurveSettings.HistoryDate2Enabled)
                                    {
                                        double index = history.GetIndexByTime(ForwardCurveSettings.HistoryDate2.Ticks, SeekOriginHistory.Begin);
                                        if (index >= 0 && Math.Round(index) < history.Count)
                                        {
                                            expDate.HistoryValue2 = history[(int)Math.Round(index), SeekOriginHistory.Begin][PriceType.Close];
                                        }
                                    }
                                    if (ForwardCurveSettings.HistoryDate3Enabled)
                                    {
                                        double index = history.GetIndexByTime(ForwardCurveSettings.HistoryDate3.Ticks, SeekOriginHistory.Begin);
                                        if (index >= 0 && Math.Round(index) < history.Count)
                                        {
                                            expDate.HistoryValue3 = history[(int)Math.Round(index), SeekOriginHistory.Begin][PriceType.Close];
                                        }
                                    }

                                    // The spot symbol's closes at the same enabled dates go into
                                    // HistoryLastValue1..3.
                                    if (expDate.SpotSymbol != null)
                                    {
                                        if (spotHistory == null || spotHistory.Symbol != expDate.SpotSymbol)
                                        {
                                            // The spot history is requested from the same widened
                                            // start date, with no end time set.
                                            spotHistory = expDate.SpotSymbol.GetHistory(new HistoryRequestParameters()
                                            {
                                                Symbol = expDate.SpotSymbol,
                                                Aggregation = new HistoryAggregationTime(Period.DAY1, expDate.SpotSymbol.HistoryType),
                                                CancellationToken = cancellationToken,
                                                FromTime = startDate
                                            });
                                        }

                                        if (spotHistory != null && spotHistory.Count > 0)
                                        {
                                            if (ForwardCurveSettings.HistoryDate1Enabled)
                                            {
                                                double index = spotHistory.GetIndexByTime(ForwardCurveSettings.HistoryDate1.Ticks, SeekOriginHistory.Begin);
                                                if (index >= 0 && Math.Round(index) < spotHistory.Count)
                                                {
                                                    expDate.HistoryLastValue1 = spotHistory[(int)Math.Round(index), SeekOriginHistory.Begin][PriceType.Close];
                                                }
                                            }
                                            if (ForwardCurveSettings.HistoryDate2Enabled)
                                            {
                                                double index = spotHistory.GetIndexByTime(ForwardCurveSettings.HistoryDate2.Ticks, SeekOriginHistory.Begin);
                                                if (index >= 0 && Math.Round(index) < spotHistory.Count)
                                                {
                                                    expDate.HistoryLastValue2 = spotHistory[(int)Math.Round(index), SeekOriginHistory.Begin][PriceType.Close];
                                                }
                                            }
                                            if (ForwardCurveSettings.HistoryDate3Enabled)
                                            {
                                                double index = spotHistory.GetIndexByTime(ForwardCurveSettings.HistoryDate3.Ticks, SeekOriginHistory.Begin);
                                                if (index >= 0 && Math.Round(index) < spotHistory.Count)
                                                {
                                                    expDate.HistoryLastValue3 = spotHistory[(int)Math.Round(index), SeekOriginHistory.Begin][PriceType.Close];
                                                }
                                            }
                                        }
                                    }
                                }
                                // Cancellation is checked once per contract, so it takes effect
                                // between requests, not during one.
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    return;
                                }
                            }
                        }
                    }
                }

                // Axes are rescaled once all loaded values are in place.
                ChartRenderer.ResetScales((AxisTypes)7);
            }
            catch (Exception ex)
            {
                // A failure is logged; values written before it stay as they are.
                Core.Instance.Loggers.Log(ex);
            }
            finally
            {
                // Clearing the task field is how OnAsyncTimer learns the load has finished, which
                // stops the history button from blinking.
                thAssignCloses = null;
            }
        }
        /// <summary>
        /// Edits made in the dialog reach the root only through the action callback passed as a
        /// plugin parameter.
        /// </summary>
        private void OpenContractSettings(ForwardCurveRootItem root)
        {
            // The dialog is seeded with the root's current fair-price flag, root name, connection
            // and custom spot symbol.
            var args = new ForwardCurveSettingsOptionsDialogArgs()
            {
                AllowRoot = true,
                AllowSpotSymbol = true,
                AllowFairPrice = true,
                ShowFairPrice = root.ShowFairPrice,
                Root = root.Root,
                ConnectionID = root.ConnectionID,
                SpotSymbol = root.CustomSpotSymbol,
                RootItem = root
            };
            if (!args.AllowFairPrice && !args.AllowSpotSymbol)
            {
                return;
            }

            // The callback copies only the options the returned args mark as allowed, so an option
            // the dialog disallows cannot overwrite that field on the root.
            Action<ForwardCurveSettingsOptionsDialogArgs> action = (ForwardCurveSettingsOptionsDialogArgs p) =>
            {
                if (p.AllowFairPrice)
                {
                    root.ShowFairPrice = p.ShowFairPrice;
                }
                if (p.AllowSpotSymbol)
                {
                    root.CustomSpotSymbol = p.SpotSymbol;
                }
            };
            // The dialog is opened from the window's thread through InvokeAsync; the local
            // function captures root, args and action.
            Window.InvokeAsync(new Func<bool>(WindowOpenSettings));
            bool WindowOpenSettings()
            {
                var pos = Window.Bounds;
                // The dialog is placed 320 px right of and 55 px below the panel window's top-left
                // corner.
                var defpos = new Point(pos.Left + 320, pos.Top + 55);

                PluginParameters parameters = new PluginParameters()
                    .Add(PluginKeys.DefaultPositionTypeParameterName, NativeWindowDefaultPositionType.SpecifiedByParent)
                    .Add(PluginKeys.DefaultPositionParameterName, defpos)
                    .Add(PluginKeys.SettingsParameterName, args)
                    .Add(PluginKeys.CustomParameterActionName, action);

                // Marker joins this panel's ID with the root's full name, tagging the dialog for
                // this panel and root.
                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
                {
                    Name = PluginKeys.ForwardContractSettingsPluginGuid,
                    Parameters = parameters,
                    Marker = ID + root.FullName
                });
                return true;
            }
        }
    }
}
