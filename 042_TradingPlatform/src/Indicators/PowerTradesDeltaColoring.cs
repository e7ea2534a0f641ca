/*
 * Colors power-trade areas by the sign of their delta and picks an alert sound the same way. Each
 * color setter rebuilds a pen and a translucent brush. GetStyle only returns what those setters
 * have built, so either OnThemeChanged or the Settings setter must assign colors before the first
 * draw, because the constructor sets only the sounds. Settings turns colors and sound files into
 * editable items and reads them back by name. OnThemeChanged resets the three colors from the
 * selected theme.
 */
namespace Indicators
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Utils.Sounds;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Renderers.Chart;
    using TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.PowerTrades;
    using TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.PowerTrades.ColoringModes;

    internal class PowerTradesDeltaColoring : IPowerTradesColoringMode, ICustomizable, IThemeChanged
    {
        /// <summary>
        /// Alpha out of 255 for the fill brushes, so fills are about 30% opaque while outlines stay
        /// opaque.
        /// </summary>
        private const short FillAlpha = 76;
        private Color upColor;
        internal Color UpColor
        {
            get => upColor;
            // Setting the color is the only way the pen and brush are rebuilt; GetStyle returns
            // the cached pair and never reads upColor directly.
            private set
            {
                upColor = value;
                upPen = new Pen(value);
                upBrush = new SolidBrush(Color.FromArgb(FillAlpha, value));
            }
        }

        private Pen upPen;
        private SolidBrush upBrush;

        private Color downColor;
        internal Color DownColor
        {
            get => downColor;
            private set
            {
                downColor = value;
                downPen = new Pen(value);
                downBrush = new SolidBrush(Color.FromArgb(FillAlpha, value));
            }
        }

        private Pen downPen;
        private SolidBrush downBrush;

        private Color highlightColor;
        internal Color HighlightColor
        {
            get => highlightColor;
            private set
            {
                highlightColor = value;
                highlightPen = new Pen(value);
                highlightBrush = new SolidBrush(Color.FromArgb(FillAlpha, value));
            }
        }

        private Pen highlightPen;
        private Brush highlightBrush;

        private bool allowPlayAlertSound;
        public bool AllowPlayAlertSound
        {
            get => allowPlayAlertSound;
            set => allowPlayAlertSound = value;
        }

        private string deltaUpSound;
        public string DeltaUpSound
        {
            get => deltaUpSound;
            private set => deltaUpSound = value;
        }

        private string deltaDownSound;
        public string DeltaDownSound
        {
            get => deltaDownSound;
            private set => deltaDownSound = value;
        }

        public PowerTradesColoringMode Mode => PowerTradesColoringMode.ByDelta;

        public IList<SettingItem> Settings
        {
            get
            {
                // Each call builds new items from the current state, so edits to the returned list
                // take effect only when it is assigned back to Settings.
                return new List<SettingItem>
                {
                    new SettingItemFile(Strings.DeltaUpSoundFilePath, DeltaUpSound, Strings.SoundSelection, 0)
                    {
                        // Both sound items show the same flag, because one AllowPlayAlertSound
                        // covers both up and down alerts.
                        Checked = this.AllowPlayAlertSound,
                        WithCheckBox = true,
                        Text = loc._(Strings.UpDeltaSoundAlert, null, Strings.ChartSignPlacement),
                        DefaultFolder = FilesHelper.SoundsFolder
                    },
                    new SettingItemFile(Strings.DeltaDownSoundFilePath, DeltaDownSound, Strings.SoundSelection, 0)
                    {
                        Checked = this.AllowPlayAlertSound,
                        WithCheckBox = true,
                        Text = loc._(Strings.DownDeltaSoundAlert, null, Strings.ChartSignPlacement),
                        DefaultFolder = FilesHelper.SoundsFolder
                    },
                    new SettingItemPairColor(Strings.PairColor, new PairColor(this.UpColor, this.DownColor, loc._(Strings.ClusterHasBullishImbalance, null, Strings.ChartSignPlacement),loc._(Strings.ClusterHasBearishImbalance, null, Strings.ChartSignPlacement)), 0)
                    {
                        Text = loc._(Strings.ClusterColor, null, Strings.ChartSignPlacement)
                    },
                    new SettingItemColor(Strings.DeltaHighlightColor, this.HighlightColor, 0)
                    {
                        Text = loc._(Strings.HighlightColor, null, Strings.ChartSignPlacement),
                        ColorText = loc._(Strings.ThemeColors, null, Strings.ChartSignPlacement)
                    }
                };
            }
            set
            {
                // Items are looked up by name, and any missing item leaves its current value
                // unchanged.
                var pairColorSetting = value.GetItemByName(Strings.PairColor) as SettingItemPairColor;

                if (pairColorSetting is not null)
                {
                    var color = pairColorSetting.Value as PairColor;

                    // The pair setting holds up as Color1 and down as Color2.
                    this.UpColor = color.Color1;
                    this.DownColor = color.Color2;
                }
                
                // This runs after the pair item, so a separate DownColor item, when present,
                // overrides the pair's down color.
                if (value.GetItemByName(Strings.DownColor) is SettingItemColor downColorSetting)
                {
                    this.DownColor = (Color)downColorSetting.Value;
                }

                if (value.GetItemByName(Strings.DeltaHighlightColor) is SettingItemColor highlightColorSeting)
                {
                    this.HighlightColor = (Color)highlightColorSeting.Value;
                }

                // The file names the getter writes are read first; the alert-sound names are still
                // accepted when those are absent.
                if ((value.GetItemByName(Strings.DeltaUpSoundFilePath) ?? value.GetItemByName(Strings.DeltaUpAlertSound)) is SettingItemFile fileSetting)
                {
                    // Both sound items write the shared flag; when both are present, the down
                    // item's checkbox decides, because it is read last.
                    this.AllowPlayAlertSound = fileSetting.Checked;
                    this.DeltaUpSound = (string)fileSetting.Value;
                }

                if ((value.GetItemByName(Strings.DeltaDownSoundFilePath) ?? value.GetItemByName(Strings.DeltaDownAlertSound)) is SettingItemFile fileSettingDown)
                {
                    this.AllowPlayAlertSound = fileSettingDown.Checked;
                    this.DeltaDownSound = (string)fileSettingDown.Value;
                }
            }
        }

        /// <summary>
        /// The default paths combine the sounds folder with the registered default file names for
        /// the up and down delta alerts.
        /// </summary>
        private string DefaultDeltaUpSoundPath => Path.Combine(FilesHelper.SoundsFolder, Sound.Defaults[Sound.DeltaUpALert]);
        private string DefaultDeltaDownSoundPath => Path.Combine(FilesHelper.SoundsFolder, Sound.Defaults[Sound.DeltaDownALert]);

        /// <summary>
        /// The constructor sets only the sound state, so the pens and brushes stay unassigned until
        /// colors arrive.
        /// </summary>
        public PowerTradesDeltaColoring()
        {
            this.AllowPlayAlertSound = true;
            this.DeltaUpSound = this.DefaultDeltaUpSoundPath;
            this.DeltaDownSound = this.DefaultDeltaDownSoundPath;
        }

        public (Pen, Brush) GetStyle(PowerTradesArea area)
        {
            // Selection outranks delta, so a selected area always uses the highlight pair.
            if (area.IsSelected)
                return (this.highlightPen, this.highlightBrush);

            // A delta of zero counts as up. When Data is null, the area falls through to the down
            // pair.
            if (area.Data is not null && area.Data.Delta >= 0.0)
                return (this.upPen, this.upBrush);

            return (this.downPen, this.downBrush);
        }

        /// <summary>
        /// Restores the same sound state the constructor sets, and leaves the colors untouched.
        /// </summary>
        public void ResetSoundToDefault()
        {
            this.AllowPlayAlertSound = true;
            this.DeltaUpSound = this.DefaultDeltaUpSoundPath;
            this.DeltaDownSound = this.DefaultDeltaDownSoundPath;
        }

        public string GetSoundFilePath(PowerTradesArea area)
        {
            // Uses the same rule as GetStyle without the selection check: Delta 0 plays the up
            // sound, and Delta −1 or no data plays the down sound.
            if (area.Data is not null && area.Data.Delta >= 0.0)
                return this.DeltaUpSound;

            return this.DeltaDownSound;
        }

        public void OnThemeChanged()
        {
            // Theme colors replace any colors loaded from Settings: buy maps to up, sell to down,
            // and accent text to highlight.
            this.UpColor = Application.Instance.Themes.SelectedTheme.BuyColor;
            this.DownColor = Application.Instance.Themes.SelectedTheme.SellColor;
            this.HighlightColor = Application.Instance.Themes.SelectedTheme.AccentTextColor;
        }
    }
}
