/*
 * Two thin wrappers for the replay panel, each building one view from the API's session and
 * forwarding calls to it. ConnectingPanelEntry holds the settings view and ConnectingPanel holds
 * the progress view. Neither keeps any state of its own; Visible reads and writes the view's flag
 * directly.
 */
using SimulationEnvironmentControls;
using TradingPlatform.PresentationLayer.Plugins;
using MarketReplayPanel;

namespace TradingPlatform.PresentationLayer.Plugins.Gui.Panels.ConnectingPanel
{
    /// <summary>
    /// The replay's entry view: its period and symbols (<see cref="ReplaySettingsViewController"/>).
    /// </summary>
    internal sealed class ConnectingPanelEntry
    {
        private readonly ReplaySettingsViewController view;

        /// <summary>
        /// The session is read once here, so a later change of api.Session does not reach this
        /// view.
        /// </summary>
        public ConnectingPanelEntry(IHtmlBindable htmlBindable, SimulationEnvironmentControlsAPI api) => view = new ReplaySettingsViewController(htmlBindable, api.Session);

        public bool Visible
        {
            get => view.Visible;
            set => view.Visible = value;
        }

        public void Initialize() => view.Initialize();

        public void Populate() => view.Populate();

        public void Localize() => view.Localize();
    }

    /// <summary>
    /// The replay's progress view: period, last quote time, progress and symbol rows (<see cref="ReplayProgressViewController"/>).
    /// </summary>
    internal sealed class ConnectingPanel
    {
        private readonly ReplayProgressViewController view;

        /// <summary>
        /// Like the entry, the progress view receives only the session and is built once, in the
        /// constructor.
        /// </summary>
        public ConnectingPanel(IHtmlBindable htmlBindable, SimulationEnvironmentControlsAPI api) => view = new ReplayProgressViewController(htmlBindable, api.Session);

        public bool Visible
        {
            get => view.Visible;
            set => view.Visible = value;
        }

        public void Initialize() => view.Initialize();

        public void Populate() => view.Populate();

        /// <summary>
        /// Forwards to UpdateProgress; the wrapper offers no other way to refresh the view after
        /// Populate.
        /// </summary>
        public void UpdateCurrentTime() => view.UpdateProgress();
    }
}
