/*
 * Colors power-trade areas in one default color, unless their cumulative value reaches an optional
 * Level1 threshold, and plays one alert sound for every area. The setters for DefaultColor,
 * HighlightColor and Level1 each rebuild a pen and a brush at fill alpha 76, and GetStyle returns
 * those cached pairs. Settings exposes the sound, both colors and the threshold level as items,
 * and reads them back by name. OnThemeChanged reassigns all three color sources from the selected
 * theme.
 */
namespace Indicators
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Utils;
    using TradingPlatform.BusinessLayer.Utils.Sounds;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Renderers.Chart;
    using TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.PowerTrades;
    using TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.PowerTrades.ColoringModes;

    internal class PowerTradesFilteredVolumeColoring : IPowerTradesColoringMode, ICustomizable, IThemeChanged
    {
        /// <summary>
        /// Fill alpha out of 255, so fills are about 30% opaque.
        /// </summary>
        private const short FillAlpha = 76;

        private Color defaultColor;
        internal Color DefaultColor
        {
            get => defaultColor;
            private set
            {
                defaultColor = value;
                defaultPen = new Pen(value);
                defaultBrush = new SolidBrush(Color.FromArgb(FillAlpha, value));
            }
        }

        private Pen defaultPen;
        private SolidBrush defaultBrush;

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

        private ClusterCustomColoringLevel level1;
        public ClusterCustomColoringLevel Level1
        {
            get => level1;
            // Only LeftColor feeds the Level1 pen and brush. Changing LeftColor on the stored
            // object without reassigning Level1 would leave them stale.
            private set
            {
                level1 = value;
                level1Pen = new Pen(value.LeftColor);
                level1Brush = new SolidBrush(Color.FromArgb(FillAlpha, value.LeftColor));
            }
        }

        private Pen level1Pen;
        private Brush level1Brush;

        private bool allowPlayAlertSound;
        public bool AllowPlayAlertSound
        {
            get => allowPlayAlertSound;
            set => allowPlayAlertSound = value;
        }

        private string soundPath;
        public string SoundPath
        {
            get => soundPath;
            private set => soundPath = value;
        }

        public PowerTradesColoringMode Mode => PowerTradesColoringMode.ByFilteredVolume;

        public IList<SettingItem> Settings
        {
            get
            {
                // Each call returns new items built from the current fields, and changes apply
                // only when the list is assigned back.
                return new List<SettingItem>
                {
                    new SettingItemFile(Strings.AlertSound, SoundPath, Strings.SoundSelection, 0)
                    {
                        Checked = this.AllowPlayAlertSound,
                        WithCheckBox = true,
                        Text = loc._(Strings.FilteredVolumeSoundAllert, null, Strings.FilteredVolumeColoringContext),
                        DefaultFolder = FilesHelper.SoundsFolder
                    },
                    new SettingItemColor(Strings.AllImbalancesColor, this.DefaultColor, 0)
                    {
                        Text = loc._(Strings.ClusterColor, null, Strings.FilteredVolumeColoringContext),
                        ColorText = loc._(Strings.ThemeColors, null, Strings.FilteredVolumeColoringContext)
                    },
                    new SettingItemColor(Strings.FilteredVolumeHighlightColor, this.HighlightColor, 0)
                    {
                        Text = loc._(Strings.HighlightColor, null, Strings.FilteredVolumeColoringContext),
                        ColorText = loc._(Strings.ThemeColors, null, Strings.FilteredVolumeColoringContext)
                    },
                    new SettingItemClusterColoringLevel(Strings.BullishClusterImbalance, this.Level1, 0)
                    {
                        WithRightColor = false
                    }
                };
            }
            // Missing items are skipped, so a partial list updates only what it contains.
            set
            {
                if (value.GetItemByName(Strings.AllImbalancesColor) is SettingItemColor defaultColorSetting)
                {
                    this.DefaultColor = (Color)defaultColorSetting.Value;
                }

                if (value.GetItemByName(Strings.FilteredVolumeHighlightColor) is SettingItemColor highlightColorSetting)
                {
                    this.HighlightColor = (Color)highlightColorSetting.Value;
                }

                if (value.GetItemByName(Strings.BullishClusterImbalance) is SettingItemClusterColoringLevel level1Setting)
                {
                    // Reassigning through the property rebuilds the Level1 pen and brush from the
                    // loaded LeftColor.
                    this.Level1 = level1Setting.Value as ClusterCustomColoringLevel;
                }

                // The checkbox on the sound item sets whether alerts play, and its value sets the
                // file path.
                if (value.GetItemByName(Strings.AlertSound) is SettingItemFile fileSetting)
                {
                    this.AllowPlayAlertSound = fileSetting.Checked;
                    this.SoundPath = (string)fileSetting.Value;
                }
            }
        }

        /// <summary>
        /// The default alert path is the sounds folder combined with the registered filter-alert
        /// file name.
        /// </summary>
        private string DefaultSoundPath => Path.Combine(FilesHelper.SoundsFolder, Sound.Defaults[Sound.FilterAlert]);

        public PowerTradesFilteredVolumeColoring()
        {
            // The threshold starts unchecked at 0, so GetStyle skips it until a user enables it.
            // LeftColor is not set here, so the theme supplies it later.
            this.Level1 = new ClusterCustomColoringLevel
            {
                LeftColorLabel = loc.key(Strings.ThemeColors),
                IsChecked = false,
                Value = 0
            };
            this.AllowPlayAlertSound = true;
            this.SoundPath = this.DefaultSoundPath;
        }

        /// <summary>
        /// The order is highlight for a selected area, then Level1 if it is enabled and reached,
        /// then the default color.
        /// </summary>
        public (Pen, Brush) GetStyle(PowerTradesArea area)
        {
            if (area.IsSelected)
                return (this.highlightPen, this.highlightBrush);

            // The threshold is inclusive: with Value 500, a Cumulative of 500 gets the Level1
            // color, and 499 gets the default.
            if (this.Level1.IsChecked && this.Level1.Value <= area.Data.Cumulative)
                return (this.level1Pen, this.level1Brush);

            return (this.defaultPen, this.defaultBrush);
        }

        /// <summary>
        /// Restores the constructor's sound state and leaves colors and Level1 unchanged.
        /// </summary>
        public void ResetSoundToDefault()
        {
            this.AllowPlayAlertSound = true;
            this.SoundPath = this.DefaultSoundPath;
        }

        /// <summary>
        /// The area is ignored, so every area gets the same sound.
        /// </summary>
        public string GetSoundFilePath(PowerTradesArea area)
        {
            return this.SoundPath;
        }

        public void OnThemeChanged()
        {
            // Warning color becomes the default fill and accent text becomes the highlight,
            // replacing colors loaded from Settings.
            this.DefaultColor = Application.Instance.Themes.SelectedTheme.WarningColor;
            this.HighlightColor = Application.Instance.Themes.SelectedTheme.AccentTextColor;
            // A new object is assigned so the Level1 setter rebuilds the pen and brush; the check
            // state, label and threshold carry over, and only LeftColor takes the theme's buy
            // color.
            this.Level1 = new ClusterCustomColoringLevel
            {
                IsChecked = this.Level1.IsChecked,
                LeftColorLabel = this.Level1.LeftColorLabel,
                Value = this.Level1.Value,
                LeftColor = Application.Instance.Themes.SelectedTheme.BuyColor
            };
        }
    }
}
