/*
 * Keeps one HeatMapRenderer per view mode behind a single object that the panel talks to. The view
 * mode decides which renderer is visible. Margin, settings refresh, disposal and selection go to
 * that renderer alone, while initialization, data updates and colors fan out to all registered
 * ones. Colors are stored here, exposed as named settings and rewritten from the theme. Renderer
 * selection, context menu and update events are re-raised from here, with the panel's own menu
 * items added first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace MarketHeatMapPanel
{
    class HeatMapPanelRenderer : ICustomizable
    {
        #region Properties

        private Color _positive3;
        /// <summary>
        /// Setting any of these four colors pushes it into every registered renderer. A renderer
        /// added later keeps its own color until the next assignment, because AddCode copies none.
        /// </summary>
        protected Color Positive3
        {
            get => _positive3;
            set
            {
                _positive3 = value;
                foreach (var code in _codes.Values)
                {
                    code.Positive3 = value;
                }
            }
        }

        private Color _negative3;
        protected Color Negative3
        {
            get => _negative3;
            set
            {
                _negative3 = value;
                foreach (var code in _codes.Values)
                {
                    code.Negative3 = value;
                }
            }
        }

        private Color _neutral0;
        protected Color Neutral0
        {
            get => _neutral0;
            set
            {
                _neutral0 = value;
                foreach (var code in _codes.Values)
                {
                    code.Neutral0 = value;
                }
            }
        }

        private Color _enableFontItemsColor;
        protected Color EnableFontItemsColor
        {
            get => _enableFontItemsColor;
            set
            {
                _enableFontItemsColor = value;
                foreach (var code in _codes.Values)
                {
                    code.EnableFontItemsColor = value;
                }
            }
        }

        public IList<NativeMenuItem> ContextMenuItems { get; private set; }
        /// <summary>
        /// Holds one renderer per view mode, filled through AddCode; only the current mode's entry
        /// is shown.
        /// </summary>
        public Dictionary<ViewMode, HeatMapRenderer> _codes;
        private ViewMode _viewMode;

        public event Action<IHeatMapPanelItem> OnSelectionChanged;

        public event Action<NativeContextMenu> ContextMenuReady;

        public event Action ViewerUpdated;

        public ViewMode ViewMode
        {
            get => _viewMode;
            // Every renderer is hidden except the one for the new mode; if none is registered for
            // that mode, nothing stays visible.
            set
            {
                _viewMode = value;
                foreach (var code in _codes)
                {
                    code.Value.Visible = code.Key == value;
                }
            }
        }

        public IList<IHeatMapPanelItem> SelectedItems
        {
            get
            {
                // Reads the current mode's renderer only and unwraps each selected item to its
                // data container; a renderer must be registered for that mode, or the lookup
                // throws.
                return _codes[_viewMode].SelectedItems.Select(x=>((HeatMapRendererBaseItem)x).DataContainer).ToList();
            }
        }
        #endregion

        #region Constructors

        public HeatMapPanelRenderer()
        {
            _codes = new Dictionary<ViewMode, HeatMapRenderer>();
            ContextMenuItems = new List<NativeMenuItem>();
        }
        #endregion

        #region Methods

        internal void Initialize()
        {
            foreach (var code in _codes.Values)
            {
                code.Initialize();
            }
        }

        internal void SetMargin(NativeThickness margin)
        {
            // With no renderer for the current mode there is nothing to apply, so the call is
            // skipped.
            if (!_codes.ContainsKey(_viewMode))
                return;

            _codes[_viewMode].Layout.Margin = margin;
        }

        internal void OnThemeChanged()
        {
            foreach (var code in _codes.Values)
            {
                code.BackgroundColor = Application.Instance.Themes.SelectedTheme.SecondaryBackColor;
            }
            // The font color is white whatever the theme; the other colors go through their
            // properties, so every renderer picks them up.
            EnableFontItemsColor = Color.White;
            Positive3 = Application.Instance.Themes.SelectedTheme.SuccessColor;
            Neutral0 = Application.Instance.Themes.SelectedTheme.PrimaryBackColor;
            Negative3 = Application.Instance.Themes.SelectedTheme.DangerColor;
        }

        internal void Dispose()
        {
            // Only the current mode's renderer is disposed, and unlike SetMargin the lookup is
            // unguarded, so one must be registered.
            _codes[_viewMode].Dispose();
        }

        internal void UpdateSettings()
        {
            if (!_codes.ContainsKey(_viewMode))
                return;

            _codes[_viewMode].UpdateSettings();
        }

        internal void DisposeData()
        {
            // Iterates a copy because RemoveCode removes entries from the dictionary, which would
            // break enumeration of the live collection; each renderer is unsubscribed before it is
            // disposed.
            foreach (var code in _codes.ToList())
            {
                RemoveCode(code.Key);
                ((Renderer)code.Value).Dispose();
            }
        }

        public virtual IList<SettingItem> Settings
        {
            get
            {
                // The four color items share one Colors group, and their names are the keys the
                // setter looks up.
                var items = new List<SettingItem>();
                items.AddRange(new List<SettingItem>
                {
                    new SettingItemColor(Strings.General_EnableFontColorItem, EnableFontItemsColor, 0){Text = loc._("Enable font color", null, Strings.LocGroup_Settings), SeparatorGroup = new SettingItemSeparatorGroup(Strings.General_Colors, 10)},
                     new SettingItemColor(Strings.General_PositiveColor, Positive3, 0){ColorText = Strings.General_ColorText, Text = loc._("Positive color", null, Strings.LocGroup_Settings), SeparatorGroup = new SettingItemSeparatorGroup(Strings.General_Colors, 10)},
                    new SettingItemColor(Strings.General_NeutralColor, Neutral0, 0){ColorText = Strings.General_ColorText, Text = loc._("Neutral color", null, Strings.LocGroup_Settings), SeparatorGroup = new SettingItemSeparatorGroup(Strings.General_Colors, 10)},
                     new SettingItemColor(Strings.General_NegativeColor, Negative3, 0){ColorText = Strings.General_ColorText, Text = loc._("Negative color", null, Strings.LocGroup_Settings), SeparatorGroup = new SettingItemSeparatorGroup(Strings.General_Colors, 10)},
                });
                return items;
            }
            set
            {
                // Only items found by name change a color, so a partial list leaves the rest as
                // they were; UpdateSettings then refreshes the current renderer alone.
                if (SettingItemExtensions.GetItemByName(value, Strings.General_EnableFontColorItem) is SettingItemColor enableFontColor)
                    EnableFontItemsColor = (Color)enableFontColor;

                if (SettingItemExtensions.GetItemByName(value, Strings.General_PositiveColor) is SettingItemColor positiveColor)
                    Positive3 = (Color)positiveColor;

                if (SettingItemExtensions.GetItemByName(value, Strings.General_NeutralColor) is SettingItemColor neutralColor)
                    Neutral0 = (Color)neutralColor;

                if (SettingItemExtensions.GetItemByName(value, Strings.General_NegativeColor) is SettingItemColor negativeColor)
                    Negative3 = (Color)negativeColor;

                UpdateSettings();
            }
        }

        internal void OnItemsUpdated(IHeatMapPanelItem item)
        {
            // Data changes go to every renderer, hidden ones included, so switching mode shows
            // current data.
            foreach (var code in _codes.Values)
            {
                code.OnItemsUpdated(item);
            }
        }

        internal void OnItemValuesUpdated(IHeatMapPanelItem item)
        {
            foreach (var code in _codes.Values)
            {
                code.OnItemValuesUpdated(item);
            }
        }

        internal void AddCode(HeatMapRenderer code, ViewMode viewMode)
        {
            // A second renderer for the same mode is ignored and not subscribed; the first
            // registration stays until RemoveCode.
            if (_codes.ContainsKey(viewMode))
                return;

            _codes[viewMode] = code;
            code.OnSelectionChanged += OnSelectionChangedHandler;
            code.ContextMenuReady += OnContextMenuReady;
            code.OnViewerUpdated += OnViewerUpdatedHandler;
        }

        internal void RemoveCode(ViewMode viewMode)
        {
            if (!_codes.ContainsKey(viewMode))
                return;

            var code = _codes[viewMode];
            // Handlers are detached before removal, so the renderer no longer raises events
            // through this panel.
            code.OnSelectionChanged -= OnSelectionChangedHandler;
            code.ContextMenuReady -= OnContextMenuReady;
            code.OnViewerUpdated -= OnViewerUpdatedHandler;
            _codes.Remove(viewMode);
        }
        private void OnContextMenuReady(NativeContextMenu menu)
        {
            // Panel items go in front of the renderer's own items each time a menu is built.
            menu.Items.InsertRange(0, ContextMenuItems);
            ContextMenuReady?.Invoke(menu);
        }

        private void OnSelectionChangedHandler(HeatMapRenderer renderer, IHeatMapPanelItem item)
        {
            // The originating renderer is dropped; listeners get only the item.
            OnSelectionChanged?.Invoke(item);
        }

        private void OnViewerUpdatedHandler(HeatMapRenderer obj)
        {
            ViewerUpdated?.Invoke();
        }
        #endregion
    }
}
