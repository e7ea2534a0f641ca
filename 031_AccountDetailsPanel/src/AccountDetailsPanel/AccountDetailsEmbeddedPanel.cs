/*
 * Sets up a headerless, toolbar-free variant of AccountDetails that opens as a separate form, a
 * new instance each time, and takes its owning plugin from the populate parameters.
 */
using System.Collections.Generic;
using AppResources;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;

namespace AccountDetailsPanel
{
    public class AccountDetailsEmbeddedPanel : AccountDetails
    {
        public static PluginInfo GetInfo() => new PluginInfo
        {
            Name = StringResources.쒐(),
            Title = loc.key(StringResources.쓷()),
            FolderName = StringResources.쓵(),
            WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
            {
                WindowBehavior = NativeWindowBehavior.Form,
                CachingBehavior = CachingBehavior.CreateNewInstance,
                BrowserUsageType = BrowserUsageType.PluginThread,
                ShowInTaskbar = false,
                HeaderVisible = false
            },

            CustomProperties = new Dictionary<string, object>()
            {
                { StringResources.쒢(), true }
            },
        };

        public override void Initialize()
        {
            base.Initialize();
            // Hidden only after base.Initialize has run, so the base setup completes first.
            toolBarRenderer.Visible = false;
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);
            // With null args, OwnerPlugin is set to null.
            table.OwnerPlugin = args?.GetValue<IPlugin>(StringResources.쓡());
        }

        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();
            // Uses the non-client margin as the table margin; skipped while table is null.
            if (table != null)
                table.Layout.Margin = NonClientMargin;
        }

        /// <summary>
        /// Empty and without a base call, so nothing is done with the passed menu.
        /// </summary>
        protected override void ShowContextMenu(NativeContextMenu contextMenu)
        {
        }
    }
}
