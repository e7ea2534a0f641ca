// Stand-in for the trading platform's API: what dialogs use of their plug-in base: a title of their own, the window's
// control box, and the platform's call when its settings change.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        private string customTitle;

        public bool AllowCustomTitle { get; set; }

        public bool ControlBoxVisible { get; set; } = true;

        /// <summary>The title shown instead of the plug-in's own; none when null or empty.</summary>
        public string CustomTitle
        {
            get => this.customTitle;
            set
            {
                this.customTitle = value;
                this.UpdateTitle();
            }
        }

        public void UpdateTitle()
        {
            if (this.Window != null)
                this.Window.Title = (string.IsNullOrEmpty(this.customTitle) ? this.Info?.Title ?? this.Info?.Name : this.customTitle) + this.CustomPluginTitle?.Text;
            this.OnTitleChanged?.Invoke(this);
        }

        public virtual void UpdateSettings()
        {
        }
    }
}
