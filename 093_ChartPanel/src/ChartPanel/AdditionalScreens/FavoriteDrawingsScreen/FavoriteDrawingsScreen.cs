/*
 * Builds a chart's favorite-drawings panel with one collapsible group per entry in
 * `FavoriteDrawingsController.DrawingGroups`. Each group controller is bound to the chart passed
 * in the "ScreenContainer" parameter. A static dictionary keeps each group's collapsed state
 * across instances of the screen. Any group raising `ValueChanged` closes the window.
 */
using ChartPanel.AdditionalScreens.FavoriteDrawingsScreen.Model;
using ChartPanel.AdditionalScreens.FavoriteDrawingsScreen.View.ViewControllers;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Chart;

namespace ChartPanel.AdditionalScreens.FavoriteDrawingsScreen
{
    public class FavoriteDrawingsScreen : Plugin
    {
        private const int DEFAULT_WIDTH = 215; // px

        private const string SEARCH_ELEMENT_ID = "search";

        private const string PANEL_BODY_ELEMENT_ID = "panelBody";

        #region Private fields

        /// <summary>
        /// Width is fixed at 215 px; the height is left at 0.
        /// </summary>
        Size size = new Size(DEFAULT_WIDTH, 0);

        private List<FavoriteDrawingGroupViewController> groups;

        /// <summary>
        /// Static, so collapsed states outlive a single window. Its keys are fixed when the type is
        /// first used, so a group name added to `DrawingGroups` later would make the `states[...]`
        /// lookup in `Populate` throw `KeyNotFoundException`. Every group starts with `false` here.
        /// </summary>
        static readonly Dictionary<string, bool> states = FavoriteDrawingsController.DrawingGroups.Keys.ToDictionary(k => k, k => false);

        #endregion Private fields

        public static new PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = nameof(FavoriteDrawingsScreen),
                TemplateName = nameof(FavoriteDrawingsScreen),
                FolderName = nameof(Screens),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    WindowBehavior = NativeWindowBehavior.SingleInstance,
                    CachingBehavior = CachingBehavior.Never,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.CenterParent,
                    ShowInTaskbar = false
                },
            };
        }

        #region Plugin

        public override Size DefaultSize => size;

        public override void Initialize()
        {
            base.Initialize();

            Window.Browser.UpdateHtml(SEARCH_ELEMENT_ID, HtmlAction.Placeholder, "Search");
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            if (args == null)
                return;

            // The panel body is cleared first, so repeated `Populate` calls do not stack duplicate
            // groups in the page.
            Window.Browser.UpdateHtml(PANEL_BODY_ELEMENT_ID, HtmlAction.Clear, string.Empty);

            // Direct cast: a parameter of any other type throws `InvalidCastException`.
            var screenContainerArgs = (ScreenContainer)args.GetParam(nameof(ScreenContainer));

            groups = new List<FavoriteDrawingGroupViewController>();

            foreach (var drawingsGroup in FavoriteDrawingsController.DrawingGroups)
            {
                var groupViewController = new FavoriteDrawingGroupViewController(Window.Browser, screenContainerArgs.Chart, PANEL_BODY_ELEMENT_ID);

                groupViewController.Initialize();
                groupViewController.Populate();

                // The display name is localized, while `GroupName` keeps the raw key that
                // identifies the group in `states`.
                groupViewController.Name = loc._(drawingsGroup.Key, null, "Drawings");
                groupViewController.GroupName = drawingsGroup.Key;

                groupViewController.ValueChanged += saveButtonViewController_ValueChanged;
                // Restores the saved state, then subscribes so that later toggles write back to
                // the shared dictionary under the key the controller reports.
                groupViewController.IsCollapsed = states[drawingsGroup.Key];
                groupViewController.StateChanged += (key, state) => states[key] = state;

                groups.Add(groupViewController);

                // Passes each drawing type of the group to the controller's `UpdateVisibility`.
                foreach (var drawingType in drawingsGroup.Value)
                    groupViewController.UpdateVisibility(drawingType);
            }

            // Called here because the groups did not exist when the plugin was first localized.
            Localize();
        }

        public override void Localize()
        {
            base.Localize();

            // Before any Populate with parameters, groups is null and there is nothing to localize.
            if (groups != null)
                foreach (var group in groups)
                    group.Localize();
        }
        #endregion Plugin

        #region Interaction

        private void saveButtonViewController_ValueChanged(ViewController sender)
        {
            Window.Close(PluginClosingContext.Close);
        }
        #endregion Interaction
    }
}
