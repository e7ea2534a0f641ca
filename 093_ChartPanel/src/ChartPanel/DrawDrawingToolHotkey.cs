/*
 * Calls StartDrawing, with a DrawingType fixed at construction, on the DrawingManager of the
 * panel's chart. DOMSurfacePanel.Hotkeys builds one instance per listed DrawingType, each with its
 * own HotkeyInformation.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Chart;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;

namespace ChartPanel
{
    public class DrawDrawingToolHotkey : Hotkey
    {
        private readonly DrawingType type;

        public DrawDrawingToolHotkey(
            HotkeyInformation information,
            DrawingType type
        ) : base(information) =>
            this.type = type;

        public override bool Execute(NativeKey key, NativeModifierKeys modifierKeys)
        {
            base.Panel.chart.DrawingManager.StartDrawing(type);
            return true;
        }
    }
}
