/*
 * Draws every power-trade area in one default color, or a highlight color when selected, and uses
 * one alert sound for all. The DefaultColor and HighlightColor setters rebuild a cached pen and
 * translucent brush, which GetStyle returns. The constructor sets only the sound, so
 * OnThemeChanged or the Settings setter must supply colors before drawing. Settings exposes the
 * sound and both colors as named items and reads them back by name.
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

    internal class PowerTradesNoColoring : IPowerTradesColoringMode, ICustomizable, IThemeChanged
    {
        /// <summary>
        /// Fill alpha out of 255, giving brushes about 30% opacity; pens stay fully opaque.
        /// </summary>
        private const short FillAlpha = 76;

        private Color defaultColor;
        internal Color DefaultColor
        {
            get => defaultColor;
            private set
            {
                // The pen and brush are rebuilt only here, so the color must be assigned through
                // the property to take effect.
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

        public PowerTradesColoringMode Mode => PowerTradesColoringMode.Default;

        public IList<SettingItem> Settings
        {
            get
            {
                // The list is rebuilt on each read from current fields, and edits apply only after
                // assignment back.
                return new List<SettingItem>
                {
                    new SettingItemFile(Strings.AlertSound, SoundPath, Strings.SoundSelection, 0)
                    {
                        Checked = this.AllowPlayAlertSound,
                        WithCheckBox = true,
                        Text = loc._(Strings.FilteredVolumeSoundAllert, null, Strings.NoColoringContext),
                        DefaultFolder = FilesHelper.SoundsFolder
                    },
                    new SettingItemColor(Strings.DefaultColor, this.DefaultColor, 0)
                    {
                        Text = loc._(Strings.ClusterColor, null, Strings.NoColoringContext),
                        ColorText = loc._(Strings.ThemeColors, null, Strings.NoColoringContext)
                    },
                    new SettingItemColor(Strings.NoColoringHighlightColor, this.HighlightColor, 0)
                    {
                        Text = loc._(Strings.HighlightColor, null, Strings.NoColoringContext),
                        ColorText = loc._(Strings.ThemeColors, null, Strings.NoColoringContext)
                    }
                };
            }
            // Each item is matched by name and type; absent items keep their current values.
            set
            {
                if (value.GetItemByName(Strings.DefaultColor) is SettingItemColor defaultColorSetting)
                {
                    this.DefaultColor = (Color)defaultColorSetting.Value;
                }

                if (value.GetItemByName(Strings.NoColoringHighlightColor) is SettingItemColor highlightColorSetting)
                {
                    this.HighlightColor = (Color)highlightColorSetting.Value;
                }

                if (value.GetItemByName(Strings.AlertSound) is SettingItemFile fileSetting)
                {
                    // The checkbox controls whether the alert plays, and the file value replaces
                    // the sound path.
                    this.AllowPlayAlertSound = fileSetting.Checked;
                    this.SoundPath = (string)fileSetting.Value;
                }
            }
        }

        /// <summary>
        /// The default sound is the sounds folder combined with the registered default-alert file
        /// name.
        /// </summary>
        private string DefaultSoundPath => Path.Combine(FilesHelper.SoundsFolder, Sound.Defaults[Sound.DefaultAlert]);

        /// <summary>
        /// Only sound state is set here; colors come later from the theme or Settings.
        /// </summary>
        public PowerTradesNoColoring()
        {
            this.AllowPlayAlertSound = true;
            this.SoundPath = this.DefaultSoundPath;
        }

        public (Pen, Brush) GetStyle(PowerTradesArea area)
        {
            // Selection is the only thing that changes the style; the area's data is never read.
            if (area.IsSelected)
                return (this.highlightPen, this.highlightBrush);

            return (this.defaultPen, this.defaultBrush);
        }

        public void ResetSoundToDefault()
        {
            // Restores the sound state the constructor sets and leaves both colors alone.
            this.AllowPlayAlertSound = true;
            this.SoundPath = this.DefaultSoundPath;
        }

        public string GetSoundFilePath(PowerTradesArea area)
        {
            // The area is ignored, so every area plays the same file.
            return this.SoundPath;
        }

        public void OnThemeChanged()
        {
            // Warning color becomes the default and accent text becomes the highlight, overwriting
            // colors from Settings.
            this.DefaultColor = Application.Instance.Themes.SelectedTheme.WarningColor;
            this.HighlightColor = Application.Instance.Themes.SelectedTheme.AccentTextColor;
        }
    }
}
