/*
 * Shows a modal, cached, fixed-size window that lists indicator entries and routes their edit and
 * delete requests to callbacks passed in through plugin parameters. Populate reads the list and
 * callbacks, clears any previous views, builds one IndicatorViewController per entry, then appends
 * a separator (only when an entry exists) and the add element. ClearViews and ReleaseView undo
 * that wiring, and are shared by Populate, Dispose and the per-view removal after an edit. The
 * view list and the callback fields persist across Populate calls on the cached window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.BusinessLayer;
using WatchlistPanel.Indicators;

namespace WatchlistPanel.AdditionalScreens
{
    public class IndicatorManagerScreen : Plugin
    {
        private const string screenHTML_name_element = "indicator_element";
        private const string screenHTML_name_separ = "separ";
        private const string screenHTML_name_insertPoint = "add_indicator_element";
        /// <summary>
        /// Set only from the "IndicatorDataList" parameter; when a later Populate omits it, the
        /// previous list stays and is rebuilt again.
        /// </summary>
        private List<IndicatorData> indicatorDataList;
        private Action deleteAll;
        private Action<IndicatorData> edit;
        private Action<IndicatorData> delete;
        private List<IndicatorViewController> indicatorViewsList;
        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = "IndicatorManagerScreen",
                TemplateName = "BlankWindow",
                FolderName = "WatchlistPanel",
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.OwnerCenter,
                    CachingBehavior = CachingBehavior.Cache,
                    ResizeMode = NativeResizeMode.None,
                    WindowBehavior = NativeWindowBehavior.Modal,
                    ShowInTaskbar = false
                }
            };
        }
        public override Size DefaultSize
        {
            get
            {
                // Width is fixed at 208 and height is two unit heights, for example 60 when
                // UnitSize.Height is 30.
                return new Size(210 - 2, base.UnitSize.Height * 2);
            }
        }
        public override void Initialize()
        {
            base.Initialize();
            // Created here because ClearViews iterates it on the first Populate and on Dispose.
            this.indicatorViewsList = new List<IndicatorViewController>();
        }
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);
            // Each parameter is applied only when present with the expected type; otherwise the
            // field keeps whatever an earlier Populate set.
            if (args?.GetParam("IndicatorDataList") is List<IndicatorData>)
            {
                this.indicatorDataList = ((args != null) ? ((List<IndicatorData>)args.GetParam("IndicatorDataList")) : null);
            }
            if (args?.GetParam("DeleteAllData") is Action)
            {
                this.deleteAll = (args?.GetParam("DeleteAllData") as Action);
            }
            if (args?.GetParam("EditIndicatorData") is Action<IndicatorData>)
            {
                this.edit = (args?.GetParam("EditIndicatorData") as Action<IndicatorData>);
            }
            if (args?.GetParam("DeleteIndicatorData") is Action<IndicatorData>)
            {
                this.delete = (args?.GetParam("DeleteIndicatorData") as Action<IndicatorData>);
            }
            // Releases views from a previous Populate and removes the add-element click handler,
            // which is registered again at the end of this method.
            this.ClearViews();
            if (this.indicatorDataList != null)
            {
                foreach (IndicatorData current in this.indicatorDataList)
                {
                    // Unlike ClearViews, this path dereferences Window without null checks, so the
                    // window must already exist when Populate runs.
                    IndicatorViewController item = new IndicatorViewController(base.Window.Browser, "indicator_element_inside_1", current, null);
                    item.Initialize();
                    item.Populate();
                    item.AddHandler(new Action<ViewController>(this.OnEditRequested));
                    item.AddHandler(new Action<IndicatorData>(this.OnDeleteRequested));
                    this.indicatorViewsList.Add(item);
                }
                if (this.indicatorViewsList.Count > 0)
                {
                    // The separator goes in only when views were built; OnSymbolSelected removes
                    // it again once the last view is gone.
                    base.Window.Browser.InsertTemplate("separ", "separ", null, HtmlInsertPosition.BeforeEnd);
                }
            }
            base.Window.Browser.InsertTemplate("add_indicator_element", "add_indicator_element", null, HtmlInsertPosition.BeforeEnd);
            base.Window.Browser.AddEventHandler("add_indicator_element", "click", new JavaScriptHandler(this.OnAddIndicatorClick), true, "data-cms-event");
        }
        public override void Localize()
        {
            base.Localize();
        }
        public override void Dispose()
        {
            base.Dispose();
            this.ClearViews();
        }
        private void OnAddIndicatorClick(string eventName, object domData)
        {
            // Invokes the callback from the "DeleteAllData" parameter; when none was supplied the
            // click does nothing.
            Action action = this.deleteAll;
            if (action == null)
            {
                return;
            }
            action();
        }
        private void OnDeleteRequested(IndicatorData parameter)
        {
            // Same pattern as the add click: a missing callback turns the request into a no-op.
            Action<IndicatorData> action = this.delete;
            if (action == null)
            {
                return;
            }
            action(parameter);
        }
        private void OnEditRequested(ViewController parameter)
        {
            IndicatorViewController view = parameter as IndicatorViewController;
            if (view == null)
            {
                return;
            }
            // The selector opens offset from the clicked view, so a view at (100, 200) gives (95,
            // 160).
            Point location = view.view.Bounds.Location;
            location.Y -= 40;
            location.X -= 5;
            // The selection callback captures this view, so the choice is applied to the entry
            // that raised the edit.
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = "InstrumentSelectorScreen",
                Parameters = new PluginParameters().Add("WindowLeftTopLocation", location).Add("DefaultSymbol", loc._("IDS_MA", null, "global")).Add("OnSelectedSymbolCallback", new Action(() => this.OnSymbolSelected(view)))
            });
        }
        private void OnSymbolSelected(IndicatorViewController view)
        {
            try
            {
                // The edit callback runs before the view is released and dropped; an exception
                // from any of these steps is logged instead of propagated.
                this.edit?.Invoke(view.indicatorData);
                this.ReleaseView(view);
                this.indicatorViewsList.Remove(view);
                if (this.indicatorViewsList.Count == 0)
                {
                    // Clearing the separator's outer HTML removes the element itself, matching the
                    // state where no entries remain.
                    base.Window.Browser.UpdateHtml("separ", HtmlAction.OuterHTML, string.Empty);
                }
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex, null, LoggingLevel.Error, null);
            }
        }
        private void ClearViews()
        {
            // The null-conditional calls let this run from Dispose or before a window exists; the
            // list is cleared after each view is released.
            base.Window?.Browser?.UpdateHtml("indicator_element", HtmlAction.InnerHTML, string.Empty);
            foreach (IndicatorViewController item in this.indicatorViewsList)
            {
                this.ReleaseView(item);
            }
            this.indicatorViewsList.Clear();
            base.Window?.Browser?.RemoveEventHandler("add_indicator_element", "click", new JavaScriptHandler(this.OnAddIndicatorClick));
        }
        private void ReleaseView(IndicatorViewController view)
        {
            if (view == null)
            {
                return;
            }
            // Unsubscribes both handlers before disposing so the released view no longer calls
            // back into this screen.
            view.RemoveHandler(new Action<ViewController>(this.OnEditRequested));
            view.RemoveHandler(new Action<IndicatorData>(this.OnDeleteRequested));
            view.Dispose();
        }
    }
}
