/*
 * Tracks which of three panels (options desk, analyzer, volatility smile) are shown and works out
 * the grid cell and margins of each visible one. Each visibility setter ignores an unchanged
 * value; otherwise it stores the flag and calls RefreshPosition. RefreshPosition rewrites the
 * PanelPosition objects in place and then raises PositionChanged. The three PanelPosition
 * instances are created once in the constructor and never replaced, so listeners can keep
 * references to them. Settings exposes the flags as boolean items and reads them back by the same
 * names, so applied settings go through the same setters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;

namespace OptionAnalyticsPanel.Layout
{
    internal class PanelsLayoutSettings : ICustomizable
    {
        /// <summary>
        /// Visibility flags, each paired with the PanelPosition it governs; all start false.
        /// </summary>
        private bool OptionsDeskPanelIsActive;
        private PanelPosition optionsDeskPosition;
        private bool AnalyzerPanelIsActive;
        private PanelPosition analyzerPosition;
        private bool VolatilitySmilePanelIsActive;
        private PanelPosition volatilitySmilePosition;

        /// <summary>
        /// Raised at the end of each RefreshPosition that completes; not raised when a setter
        /// receives its current value or when the refresh throws.
        /// </summary>
        public event Action PositionChanged;

        public bool IsOptionsDeskVisible
        {
            get { return OptionsDeskPanelIsActive; }
            set
            {
                // An equal value returns early, so repeated assignments neither recompute the
                // layout nor raise PositionChanged.
                if (OptionsDeskPanelIsActive.Equals(value)) return;
                OptionsDeskPanelIsActive = value;
                RefreshPosition();
            }
        }

        public PanelPosition OptionsDeskPosition
        {
            get { return optionsDeskPosition; }
            private set { optionsDeskPosition = value; }
        }


        public bool IsAnalyzerVisible
        {
            get { return AnalyzerPanelIsActive; }
            set
            {
                if (AnalyzerPanelIsActive.Equals(value)) return;
                AnalyzerPanelIsActive = value;
                RefreshPosition();
            }
        }

        public PanelPosition AnalyzerPosition
        {
            get { return analyzerPosition; }
            private set { analyzerPosition = value; }
        }


        public bool IsVolatitilySmileVisible
        {
            get { return VolatilitySmilePanelIsActive; }
            set
            {
                if (VolatilitySmilePanelIsActive.Equals(value)) return;
                VolatilitySmilePanelIsActive = value;
                RefreshPosition();
            }
        }

        public PanelPosition VolatitilySmilePosition
        {
            get { return volatilitySmilePosition; }
            private set { volatilitySmilePosition = value; }
        }




        /// <summary>
        /// Number of flags that are true, from 0 to 3.
        /// </summary>
        public int ActivePanelsCount { get {
                return (new[] { IsVolatitilySmileVisible, IsAnalyzerVisible, IsOptionsDeskVisible }).Where(F => F).Count();
            } }

        public bool IsAllPanelsActive
        {
            get { return IsVolatitilySmileVisible && IsOptionsDeskVisible && IsAnalyzerVisible; }
        }


        /// <summary>
        /// RefreshPosition is not called here, so every position keeps default fields (zero row,
        /// column and spans, unset margins) until some flag first changes.
        /// </summary>
        public PanelsLayoutSettings()
        {
            OptionsDeskPosition = new PanelPosition();
            AnalyzerPosition = new PanelPosition();
            VolatitilySmilePosition = new PanelPosition();

        }

        /// <summary>
        /// Lays the visible panels on row 1 at columns 0, 2 and 4 in the fixed order desk,
        /// analyzer, smile, and the last visible panel always stretches to column 4. Hidden panels
        /// are skipped and keep whatever position they last had. In every branch the first margin
        /// value is 3 only for a panel starting at column 0, and the third is 3 only for a panel
        /// that reaches column 4. The second margin value is always 27 and the toolbar's second
        /// value is always 0.
        /// </summary>
        private void RefreshPosition()
        {
            
            try
            {
                 
                if (IsOptionsDeskVisible)
                {
                    
                    OptionsDeskPosition.Row = 1;
                    OptionsDeskPosition.RowSpan = 1;
                    OptionsDeskPosition.Column = 0;
                    // With any other panel visible the desk keeps column 0 alone; otherwise it
                    // spans all five columns.
                    if (IsAnalyzerVisible || IsVolatitilySmileVisible)
                    {
                        OptionsDeskPosition.ColumnSpan = 1;
                        OptionsDeskPosition.Margin = new NativeThickness(3d, 27d, 0d, 0d);
                        OptionsDeskPosition.ToolbarMargin = new NativeThickness(3d, 0d, 0d, 0d);

                    }
                    else
                    {
                        OptionsDeskPosition.ColumnSpan = 5;
                        OptionsDeskPosition.Margin = new NativeThickness(3d, 27d, 3d, 0d);
                        OptionsDeskPosition.ToolbarMargin = new NativeThickness(3d, 0d, 3d, 0d);

                    }
                 
                }

               

                if (IsAnalyzerVisible)
                {
                    
                    AnalyzerPosition.Row = 1;
                    AnalyzerPosition.RowSpan = 1;
                    // Example: with all three visible the analyzer sits in column 2 between the
                    // desk (0) and the smile (4). Without the smile it spans columns 2 to 4.
                    // Without the desk it moves to column 0 and leaves columns 2 to 4 to the
                    // smile.
                    if (IsOptionsDeskVisible && IsVolatitilySmileVisible)
                    {
                        AnalyzerPosition.ToolbarMargin = new NativeThickness(0d, 0d, 0d, 0d);
                        AnalyzerPosition.Margin = new NativeThickness(0d, 27d, 0d, 0d);
                        AnalyzerPosition.Column = 2;
                        AnalyzerPosition.ColumnSpan = 1;
                    }
                    else if (IsOptionsDeskVisible && !IsVolatitilySmileVisible)
                    {
                        AnalyzerPosition.ToolbarMargin = new NativeThickness(0d, 0d, 3d, 0d);
                        AnalyzerPosition.Margin = new NativeThickness(0d, 27d, 3d, 3d);
                        AnalyzerPosition.Column = 2;
                        AnalyzerPosition.ColumnSpan = 3;
                    }
                    else if (!IsOptionsDeskVisible && IsVolatitilySmileVisible)
                    {
                        AnalyzerPosition.ToolbarMargin = new NativeThickness(3d, 0d, 0d, 0d);
                        AnalyzerPosition.Margin = new NativeThickness(3d, 27d, 0d, 0d);
                        AnalyzerPosition.Column = 0;
                        AnalyzerPosition.ColumnSpan = 1;
                    }
                    else
                    {
                        AnalyzerPosition.ToolbarMargin = new NativeThickness(3d, 0d, 3d, 0d);
                        AnalyzerPosition.Margin = new NativeThickness(3d, 27d, 3d, 3d);
                        AnalyzerPosition.Column = 0;
                        AnalyzerPosition.ColumnSpan = 5;
                    }
                }


                if (IsVolatitilySmileVisible)
                {
                 
                    VolatitilySmilePosition.Row = 1;
                    VolatitilySmilePosition.RowSpan = 1;
                    // With exactly one other panel visible, that panel holds column 0 whichever it
                    // is, so one branch places the smile across columns 2 to 4 for both cases.
                    if (IsOptionsDeskVisible && IsAnalyzerVisible)
                    {
                        VolatitilySmilePosition.ToolbarMargin = new NativeThickness(0d, 0d, 3d, 0d);
                        VolatitilySmilePosition.Margin = new NativeThickness(0d, 27d, 3d, 3d);
                        VolatitilySmilePosition.Column = 4;
                        VolatitilySmilePosition.ColumnSpan = 1;
                    }
                    else if (IsOptionsDeskVisible || IsAnalyzerVisible)
                    {
                        VolatitilySmilePosition.ToolbarMargin = new NativeThickness(0d, 0d, 3d, 0d);
                        VolatitilySmilePosition.Margin = new NativeThickness(0d, 27d, 3d, 3d);
                        VolatitilySmilePosition.Column = 2;
                        VolatitilySmilePosition.ColumnSpan = 3;
                    }
                    else
                    {
                        VolatitilySmilePosition.ToolbarMargin = new NativeThickness(3d, 0d, 3d, 0d);
                        VolatitilySmilePosition.Margin = new NativeThickness(3d, 27d, 3d, 3d);
                        VolatitilySmilePosition.Column = 0;
                        VolatitilySmilePosition.ColumnSpan = 5;
                    }
                }


                // Raised only after all three positions are updated, so listeners see a complete
                // layout.
                PositionChanged?.Invoke();

            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed. PositionChanged is then skipped, and the
                // positions may be partly updated.
                Core.Instance.Loggers.Log(ex);
            }  
           
           
        }





        /// <summary>
        /// Each read builds new items, one boolean per panel, all sharing the separator group
        /// created here with the value 10. Each item's name is the key the setter looks up.
        /// </summary>
        public IList<SettingItem> Settings
        {
            get
            {
                var settings = new List<SettingItem>();
                var settingGroup = new SettingItemSeparatorGroup(
                    TradingPlatform.BusinessLayer.loc._(TradingPlatform.BusinessLayer.Localization.Keys.옐왓앍욥융옉옄욥, null, TradingPlatform.BusinessLayer.Localization.Keys.용옌옌옇융옳욖옊),10);

                // The desk item's caption uses the same localized text as the group title.
                settings.Add(new SettingItemBoolean(
                    TradingPlatform.BusinessLayer.Localization.Keys.옓예옊옒옌옌영옉옪옑, IsOptionsDeskVisible)
                {
                    Text = TradingPlatform.BusinessLayer.loc._(TradingPlatform.BusinessLayer.Localization.Keys.옐왓앍욥융옉옄욥, null, TradingPlatform.BusinessLayer.Localization.Keys.용옌옌옇융옳욖옊),
                    SeparatorGroup = settingGroup
                });


                settings.Add(new SettingItemBoolean(
                    TradingPlatform.BusinessLayer.Localization.Keys.옓예옊옒옌옌영옉옘옐, IsAnalyzerVisible)
                {
                    Text = TradingPlatform.BusinessLayer.loc._(TradingPlatform.BusinessLayer.Localization.Keys.옐읾옗욢용욕욣옊옘옖옗옙응, null, TradingPlatform.BusinessLayer.Localization.Keys.용옌옌옇융옳욖옊),
                    SeparatorGroup = settingGroup
                });

                settings.Add(new SettingItemBoolean(
                    TradingPlatform.BusinessLayer.Localization.Keys.옓예옊옒옌옌영옉옙옖옣, IsVolatitilySmileVisible)
                {
                    Text = TradingPlatform.BusinessLayer.loc._(TradingPlatform.BusinessLayer.Localization.Keys.옐욢옍옛옍욤욚옏융옗욜용, null, TradingPlatform.BusinessLayer.Localization.Keys.용옌옌옇융옳욖옊),
                    SeparatorGroup = settingGroup
                });

              


                return settings;
            }

            // An item missing from the incoming list leaves its flag unchanged. Each present flag
            // goes through its property, so each real change runs RefreshPosition and raises
            // PositionChanged on its own. One assignment can therefore raise the event up to three
            // times, with intermediate layouts in between.
            set
            {
                var settingsHolder = new SettingsHolder(value);
                // The value is unboxed straight to bool, so the item must carry a bool.
                if (settingsHolder.TryGetValue(TradingPlatform.BusinessLayer.Localization.Keys.옓예옊옒옌옌영옉옪옑, out var bitem))
                    IsOptionsDeskVisible = (bool)bitem.Value;
                if (settingsHolder.TryGetValue(TradingPlatform.BusinessLayer.Localization.Keys.옓예옊옒옌옌영옉옘옐, out bitem))
                    IsAnalyzerVisible = (bool)bitem.Value;
                if (settingsHolder.TryGetValue(TradingPlatform.BusinessLayer.Localization.Keys.옓예옊옒옌옌영옉옙옖옣, out bitem))
                    IsVolatitilySmileVisible = (bool)bitem.Value;
                
            }
        }





    }


}
