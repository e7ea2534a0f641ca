/*
 * Base class for the panel's renderers. It keeps the native window given to its constructor and a
 * visibility flag, and offers empty virtual hooks for initialization, localization, layout
 * updates, theme changes and disposal. Subclasses override only the hooks they need.
 */
using System.Drawing;
using global::OptionAnalyticsPanel.Business;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace OptionAnalyticsPanel.InnerRenderers
{
    public class GroupRenderer : ICustomizable, IThemeChanged
    {
        private readonly INativeWindow window;

        private bool visible;

        private readonly Size size;

        public INativeWindow Window => window;

        public virtual bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                visible = value;
            }
        }

        public GroupRenderer(INativeWindow window)
        {
            this.window = window;
        }

        public virtual void Initialize()
        {
        }

        public virtual void Localize()
        {
        }

        public virtual void OnLayoutUpdated(NativeThickness margin, OptionAnalyticsMode mode)
        {
        }

        /// <summary>
        /// Each read builds a new empty list and any assigned list is discarded, so a renderer with
        /// no settings needs no override.
        /// </summary>
        public virtual IList<SettingItem> Settings
        {
            get
            {
                return new List<SettingItem>();
            }
            set
            {
            }
        }

        public virtual void Dispose()
        {
        }

        public virtual void OnThemeChanged()
        {
        }

        public virtual Size Size => size;
    }
}
