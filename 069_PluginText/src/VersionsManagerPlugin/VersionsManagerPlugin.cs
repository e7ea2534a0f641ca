/*
 * Shows a floating window that lists the versions the platform's update manager offers and lets
 * the user switch to one. Initialize binds the drop-down and two buttons to browser elements by
 * the ids StringTable supplies, and Populate then fills and enables them. The update button starts
 * the update in the background and closes the window, and Dispose releases the controllers, so
 * Initialize must run before the other members.
 */
using System;
using System.Drawing;
using System.Linq;
using PluginText;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace VersionsManagerPlugin
{
    public sealed class VersionsManagerPlugin : Plugin
    {
        private ButtonViewController closeButton;
        private ButtonViewController updateButton;
        private DropDownViewController versionsDropDown;

        /// <summary>
        /// Name and the localization key for Title both come from StringTable; the window floats,
        /// shows a header and caches only its position.
        /// </summary>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = StringTable.PluginName(),
                Title = loc.key(StringTable.PluginTitle()),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    WindowBehavior = NativeWindowBehavior.Floating,
                    CachingBehavior = CachingBehavior.Position,
                    HeaderVisible = true,
                    CloseButtonOffsetX = 12,
                }
            };
        }

        public override Size DefaultSize => new Size(256, 175);

        /// <summary>
        /// The controller fields stay null until this runs, so Populate, Dispose and both click
        /// handlers depend on it having been called first.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            versionsDropDown = new DropDownViewController(Window.Browser, StringTable.DropDownId());
            versionsDropDown.Initialize();

            updateButton = new ButtonViewController(Window.Browser, StringTable.UpdateButtonId());
            updateButton.Initialize();
            updateButton.Click += OnUpdateClick;

            closeButton = new ButtonViewController(Window.Browser, StringTable.CloseButtonId());
            closeButton.Initialize();
            closeButton.Click += OnCloseClick;
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            var versions = TradingPlatform.PresentationLayer.Plugins.Application.Instance.UpdatesManager.AvailableVersionsForSpecificUpdate;
            versionsDropDown.Populate();
            // Each available version becomes one item; with none, SelectedItem below becomes null.
            versionsDropDown.Items = versions.Select(CreateComboItem).ToList();
            versionsDropDown.SelectedItem = versionsDropDown.Items.FirstOrDefault();
            updateButton.Populate();
            closeButton.Populate();

            // In this chained assignment, the drop-down and the update button are enabled together
            // only when at least one version is listed.
            updateButton.Enabled = versionsDropDown.Enabled = versionsDropDown.Items.Any();
        }

        public override void Dispose()
        {
            versionsDropDown.Dispose();
            closeButton.Dispose();
            updateButton.Dispose();
            base.Dispose();
        }

        private static ComboItem CreateComboItem(Version version)
        {
            // The label is Version.ToString(), e.g. new Version(1, 2, 3) shows as "1.2.3", and the
            // Version itself is kept as the item value.
            return new ComboItem(version.ToString(), version);
        }

        void OnCloseClick(object sender, EventArgs e)
        {
            base.Window.Close();
        }

        void OnUpdateClick(object sender, EventArgs e)
        {
            var version = versionsDropDown.SelectedItem.Value as Version;
            // Version's == compares values, so picking the running version does nothing and leaves
            // the window open.
            if (version == Core.Instance.CurrentVersion)
                return;

            // The update runs on a task, and the window closes without waiting for it to finish.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                TradingPlatform.PresentationLayer.Plugins.Application.Instance.UpdatesManager.UpdateToSpecificVersion(version);
            });
            base.Window.Close();
        }
    }
}
