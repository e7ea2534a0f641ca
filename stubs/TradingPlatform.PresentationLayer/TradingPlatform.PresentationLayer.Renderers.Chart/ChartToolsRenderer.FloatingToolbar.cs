// Stand-in for the trading platform's API: the floating toolbar over the selected drawing: its buttons, made from the
// drawing's settings by their kind (colour, pair colours, line, selector, on/off, action) then its saved templates (for a
// drawing that allows them), clone, settings and remove; drawn at the top of the drawing's window, a press on one runs
// it; the chart's clone mode it toggles (a press in it clones the selected drawing).
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartToolsRenderer
    {
        public Chart Chart => this.chart;

        public bool CloneMode { get; set; }

        public List<ToolButton> ToolbarButtons { get; } = new List<ToolButton>();

        /// <summary>The toolbar's buttons for the selected drawing (none while nothing is selected).</summary>
        private void ShowToolbar(ToolView view)
        {
            this.ToolbarButtons.Clear();
            if (view == null)
                return;
            foreach (var item in view.dataCacheTool.Settings)
            {
                switch (item)
                {
                    case SettingItemColor color: this.ToolbarButtons.Add(new ColorSettingToolButton(color)); break;
                    case SettingItemPairColor pair: this.ToolbarButtons.AddRange(new ToolButton[] { new PairColorFirstToolButton(pair), new PairColorSecondToolButton(pair) }); break;
                    case SettingItemLineOptions line: this.ToolbarButtons.AddRange(new ToolButton[] { new LineStyleToolButton(line), new LineWidthToolButton(line) }); break;
                    case SettingItemSelectorLocalized selector: this.ToolbarButtons.Add(new SelectorToolButton(selector)); break;
                    case SettingItemBoolean state: this.ToolbarButtons.Add(new StateToolButton(state)); break;
                    case SettingItemAction action: this.ToolbarButtons.Add(new ActionToolButton(action)); break;
                }
            }
            if (view.dataCacheTool.IsTemplateAllowed)
                this.ToolbarButtons.Add(new TemplateToolButton(this.chart));
            this.ToolbarButtons.AddRange(new ToolButton[] { new CloneToolButton(), new SettingsToolButton(), new RemoveToolButton() });
            foreach (var button in this.ToolbarButtons)
            {
                button.ToolView = view;
                button.Renderer = this;
            }
        }

        /// <summary>A press on a shown button of the toolbar runs it.</summary>
        private bool ProcessToolbarClick(ChartMouseNativeEventArgs e)
        {
            var button = this.ToolbarButtons.FirstOrDefault(b => b.IsVisible && b.Bounds.Contains(e.X, e.Y));
            if (button == null)
                return false;
            button.ProcessAction();
            if (!this.AllTools.Contains(button.ToolView))
                this.ShowToolbar(null);
            e.NeedRedraw = true;
            return true;
        }

        private void DrawToolbar(Graphics gr, ChartWindow window)
        {
            var location = new Point(window.ClientRectangle.X + 4, window.ClientRectangle.Y + 4);
            foreach (var button in this.ToolbarButtons.Where(b => b.IsVisible).OrderBy(b => b.SortIndex))
                location.X = button.Draw(gr, location, false).Right + 2;
        }

        /// <summary>Where a popup of the size opens: below the toolbar, inside the chart.</summary>
        public Point GetPopupLocation(Size size, Chart chart) => new Point(4, 4 + ToolButton.Size);
    }
}
