/*
 * Remembers which of four chart panel elements were visible before they were hidden, so a later
 * toggle can bring them back. The toggle-view hotkey calls SaveState with the panel's current
 * flags and then hides all four elements. On the next press HasSavedState is true, so the hotkey
 * turns back on each element whose saved flag is true and then calls ClearState. The Settings
 * property exposes all five flags as boolean setting items so the snapshot can be written out and
 * read back through ICustomizable.
 */
using TradingPlatform.BusinessLayer;

namespace TPOChartPanel
{
    /// <summary>
    /// Holds the saved modes of the view state main parameters.
    /// </summary>
    internal class TPOViewState : ICustomizable
    {
        /// <summary>
        /// Saved mode of the ShowOE chart setting.
        /// </summary>
        public bool ShowOE
        {
            get => _showOE;
            private set => _showOE = value;
        }
        private bool _showOE;
        /// <summary>
        /// Saved mode of the ShowToolBar chart setting.
        /// </summary>
        public bool ShowToolBar
        {
            get => _showToolBar;
            private set => _showToolBar = value;
        }
        private bool _showToolBar;
        /// <summary>
        /// Saved mode of the ShowVABar chart setting.
        /// </summary>
        public bool ShowVABar
        {
            get => _showVABar;
            private set => _showVABar = value;
        }
        private bool _showVABar;
        /// <summary>
        /// Saved mode of the ShowSideBar chart setting.
        /// </summary>
        public bool ShowSideBar
        {
            get => _showSideBar;
            private set => _showSideBar = value;
        }
        private bool _showSideBar;
        /// <summary>
        /// Has saved modes or not.
        /// </summary>
        public bool HasSavedState
        {
            get => _hasSavedState;
            private set => _hasSavedState = value;
        }
        /// <summary>
        /// This flag alone decides which branch the toggle hotkey takes; it is what tells a
        /// snapshot whose four flags are all false apart from having no snapshot at all.
        /// </summary>
        private bool _hasSavedState;

        /// <summary>
        /// Overwrites any earlier snapshot. For example, calling it with (true, false, true, true)
        /// means a later restore turns on the OE, VA bar and side bar but leaves the toolbar as it
        /// is.
        /// </summary>
        internal void SaveState(bool showOE, bool showToolBar, bool showVABar, bool showSideBar)
        {
            ShowOE       = showOE;
            ShowToolBar  = showToolBar;
            ShowVABar    = showVABar;
            ShowSideBar  = showSideBar;
            HasSavedState = true;
        }

        /// <summary>
        /// Resets every flag to false so no stale values are written through Settings, and makes
        /// the next toggle save a fresh snapshot instead of restoring.
        /// </summary>
        internal void ClearState()
        {
            ShowOE        = false;
            ShowToolBar   = false;
            ShowVABar     = false;
            ShowSideBar   = false;
            HasSavedState = false;
        }

        /// <summary>
        /// Gets or sets settings item collection.
        /// </summary>
        public System.Collections.Generic.IList<SettingItem> Settings
        {
            // Builds a new list on each read, so editing the returned items does not change this
            // object; values come back in only through the setter below, which must use the same
            // keys.
            get => new System.Collections.Generic.List<SettingItem>
            {
                new SettingItemBoolean(a.bj.쓤(), ShowOE),
                new SettingItemBoolean(a.bj.쒮(), ShowToolBar),
                new SettingItemBoolean(a.bj.쒏(), ShowVABar),
                new SettingItemBoolean(a.bj.쒥(), ShowSideBar),
                new SettingItemBoolean(a.bj.쒀(), HasSavedState)
            };
            set
            {
                // The incoming items are turned into a dictionary keyed by setting name. Each flag
                // is updated only when its key is present and its value is a bool; a missing or
                // non-bool entry leaves the current value unchanged. For example, a list holding
                // only the HasSavedState item set to true keeps the other four flags as they were.
                var settings = (System.Collections.Generic.Dictionary<string, SettingItem>)new SettingsHolder(value);
                if(settings.TryGetValue(a.bj.쓤(), out var resultSettingItem) && resultSettingItem.Value is bool resultShowOEParam)
                    ShowOE = resultShowOEParam;
                if(settings.TryGetValue(a.bj.쒮(), out resultSettingItem) && resultSettingItem.Value is bool resultShowToolBarParam)
                    ShowToolBar = resultShowToolBarParam;
                if(settings.TryGetValue(a.bj.쒏(), out resultSettingItem) && resultSettingItem.Value is bool resultShowVABarParam)
                    ShowVABar = resultShowVABarParam;
                if(settings.TryGetValue(a.bj.쒥(), out resultSettingItem) && resultSettingItem.Value is bool resultShowSideBarParam)
                    ShowSideBar = resultShowSideBarParam;
                if(settings.TryGetValue(a.bj.쒀(), out resultSettingItem) && resultSettingItem.Value is bool resultHasSavedStateParam)
                    HasSavedState = resultHasSavedStateParam;
            }
        }
    }
}
