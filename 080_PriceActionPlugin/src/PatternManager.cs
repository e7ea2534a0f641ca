using PriceActionPlugin.Controllers.ControlPanelController;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace PriceActionPlugin
{
    /// <summary>
    /// The screen's controller: its control panel (instruments, patterns, Run/Stop) over the results table, telling the
    /// screen when a scan runs (the table is hidden meanwhile) and when the input is collapsed (the advanced view).
    /// </summary>
    internal sealed class PatternManager : IDisposable
    {
        private readonly ControlPanelViewController controlPanel;

        public PatternManager(IHtmlBindable browser, Table table) => this.controlPanel = new ControlPanelViewController(browser, table);

        public void Initialize() => this.controlPanel.Initialize();

        public void Populate() => this.controlPanel.Populate();

        public void ScaningVisibility(Action<bool> isWorkingChanged) => this.controlPanel.IsWorkingChanged += isWorkingChanged;

        public void ShowAdvancedViewChanged(Action<bool> isCollapsedChanged) => this.controlPanel.IsCollapsedChanged += isCollapsedChanged;

        public void Dispose() => this.controlPanel.Dispose();
    }
}
