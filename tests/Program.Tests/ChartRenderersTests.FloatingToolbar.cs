using System;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Chart;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Drawings;
using Xunit;

namespace Program.Tests
{
    public partial class ChartRenderersTests
    {
        // The chart panel's custom profile drawn over the last 10 bars, then pressed on: selected, its toolbar shows.
        private static (Chart, Func<int, double, ChartMouseNativeEventArgs>, int, ChartWindow, CustomProfileDataCacheTool) CustomProfileSelected()
        {
            var (chart, At, last) = ChartPanelWithCustomProfileDrawn();
            var window = chart.MainWindow;
            var profile = (CustomProfileDataCacheTool)chart.Drawings.GetAll(chart.Instrument).Single();
            using var bitmap = new Bitmap(window.Width, window.Height);
            using var graphics = Graphics.FromImage(bitmap);
            chart.ToolsRenderer.Draw(graphics, window, chart.windowsContainer);
            chart.ProcessMouseDown(At(last - 5, 102));
            chart.ToolsRenderer.Draw(graphics, window, chart.windowsContainer);
            return (chart, At, last, window, profile);
        }
        [Fact]
        public void FloatingToolbarOfTheSelectedDrawingSwitchesItsOnOffSetting()
        {
            var (chart, At, last, window, profile) = CustomProfileSelected();

            // A click on its on/off button of the profile's total switches the drawing's total off.
            var showTotal = chart.ToolsRenderer.ToolbarButtons.Single(b => b.GetType().Name == "StateToolButton"
                && ((SettingItem)b.GetType().GetProperty("SettingItem").GetValue(b)).Name == nameof(profile.ShowTotal));
            Assert.True(profile.ShowTotal);
            chart.ProcessMouseDown(new ChartMouseNativeEventArgs { Location = new Point(showTotal.Bounds.X + 2, showTotal.Bounds.Y + 2), Button = NativeMouseButtons.Left, Window = window });
            Assert.False(profile.ShowTotal);
        }

        [Fact]
        public void FloatingToolbarsCloneButtonThenAPressOnTheChartClonesTheSelectedDrawingThere()
        {
            var (chart, At, last, window, profile) = CustomProfileSelected();

            // Its clone button, then a press 20 bars back: a copy of the profile starts there, as wide and tall.
            var clone = chart.ToolsRenderer.ToolbarButtons.Single(b => b.GetType().Name == "CloneToolButton");
            chart.ProcessMouseDown(new ChartMouseNativeEventArgs { Location = new Point(clone.Bounds.X + 2, clone.Bounds.Y + 2), Button = NativeMouseButtons.Left, Window = window });
            chart.ProcessMouseDown(At(last - 20, 101));
            var copy = Assert.IsType<CustomProfileDataCacheTool>(chart.Drawings.GetAll(chart.Instrument).Last());
            Assert.NotSame(profile, copy);
            Assert.True(copy.Points[0][0] < profile.Points[0][0]);
            Assert.Equal(profile.Points[1][0] - profile.Points[0][0], copy.Points[1][0] - copy.Points[0][0]);
            Assert.Equal(profile.Points[1][1] - profile.Points[0][1], copy.Points[1][1] - copy.Points[0][1], 6);
            Assert.False(chart.ToolsRenderer.CloneMode);
        }

        [Fact]
        public void FloatingToolbarsTemplateButtonAppliesASavedTemplateOrTheDefaultSettingsToTheSelectedDrawing()
        {
            // An alert line drawn on the chart panel (its sidebar's command), then pressed on at the window's left edge: its
            // toolbar shows. The user saved a blue template of alert lines, and green as their default.
            var (chart, At, last) = ChartPanelWithCustomProfileDrawn();
            var window = chart.MainWindow;
            chart.CommandProcessor.ExecuteCommand(new CreationDrawingChartCommand(chart, DrawingType.HorizontalLineAlert));
            chart.ProcessMouseDown(At(last - 20, 101));
            var line = chart.Drawings.GetAll(chart.Instrument).OfType<AlertHorizontalLineDataCacheTool>().Single();
            var settings = line.Settings;
            settings.GetItemByName(nameof(line.Color)).Value = Color.Blue;
            var template = new DrawingTemplate { Name = "Blue", Type = line.Type, Settings = settings };
            Application.Instance.TemplatesManager.DrawingTemplates.Add(template);
            var defaults = line.Settings;
            defaults.GetItemByName(nameof(line.Color)).Value = Color.Green;
            Application.Instance.Settings.SetSettingValue($"{TemplateType.LineTool}.{line.Name}", defaults);
            try
            {
                using var bitmap = new Bitmap(window.Width, window.Height);
                using var graphics = Graphics.FromImage(bitmap);
                chart.ToolsRenderer.Draw(graphics, window, chart.windowsContainer);
                var y = (int)window.PointsConverter.GetScreenY(101);
                chart.ProcessMouseDown(new ChartMouseNativeEventArgs { Location = new Point(window.ClientRectangle.Left, y), Button = NativeMouseButtons.Left, Window = window });
                chart.ToolsRenderer.Draw(graphics, window, chart.windowsContainer);

                // Its template button lists the saved templates; the one picked gives the line its colour.
                var button = chart.ToolsRenderer.ToolbarButtons.Single(b => b.GetType().Name == "TemplateToolButton");
                chart.ProcessMouseDown(new ChartMouseNativeEventArgs { Location = new Point(button.Bounds.X + 2, button.Bounds.Y + 2), Button = NativeMouseButtons.Left, Window = window });
                Assert.NotEqual(Color.Blue.ToArgb(), line.Color.ToArgb());
                ((NativeWindow)chart.Owner.Window).ContextMenu.Items.Single(i => i.Text == "Blue").Click();
                Assert.Equal(Color.Blue.ToArgb(), line.Color.ToArgb());
                // The same menu lists the defaults saved for the drawing first; picking them gives the line their colour.
                Assert.Same(defaults, ((NativeWindow)chart.Owner.Window).ContextMenu.Items[0].Tag);
                ((NativeWindow)chart.Owner.Window).ContextMenu.Items[0].Click();
                Assert.Equal(Color.Green.ToArgb(), line.Color.ToArgb());
            }
            finally
            {
                Application.Instance.TemplatesManager.DrawingTemplates.Remove(template);
                Application.Instance.Settings.SetSettingValue($"{TemplateType.LineTool}.{line.Name}", null);
            }
        }

    }
}
