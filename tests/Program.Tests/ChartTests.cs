using System;
using System.Reflection;
using System.Windows.Input;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using Xunit;
using RolloverScreen = global::ChartPanel.AdditionalScreens.FuturesRolloverScreen.ChartFuturesRolloverScreen;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    /// <summary>
    /// The chart panel's screens (093, issue 12) and 042's chart pieces (issue 3), opened from their GetInfo() in a
    /// stand-in window as the chart opens them.
    /// </summary>
    public class ChartTests
    {
        /// <summary>
        /// The rollover screen's Rollover command: the page binds its buttons to the view model under hidden names (the
        /// table's getters give their own names here, so the page and the [Bindable] names don't meet), so the command is
        /// run as the page's button would run it.
        /// </summary>
        private static void RunRollover(NativeWindow window)
        {
            var viewModel = typeof(RolloverScreen).GetField("viewModel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window.Plugin);
            var command = (ICommand)viewModel.GetType().GetProperty("RolloverCommand", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(viewModel);
            command.Execute(null);
        }

        [Fact]
        public void RolloverScreenHandsTheAdjustmentToTheChartAndClosesOrShowsTheError()
        {
            (RolloverPriceAdjustment Adjustment, int Offset)? applied = null;
            var window = Open<RolloverScreen>(new PluginParameters().Add(a.bj.쒇쒎(), new Action<RolloverPriceAdjustment, int>((adjustment, offset) => applied = (adjustment, offset))));
            RunRollover(window);
            Assert.Equal((RolloverPriceAdjustment.Auto, 0), applied);
            Assert.True(window.IsClosed);

            // A chart that fails to roll over keeps the dialog open with the error's messages.
            window = Open<RolloverScreen>(new PluginParameters().Add(a.bj.쒇쒎(), new Action<RolloverPriceAdjustment, int>((_, _) => throw new InvalidOperationException("no next contract"))));
            RunRollover(window);
            Assert.False(window.IsClosed);
            var viewModel = typeof(RolloverScreen).GetField("viewModel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window.Plugin);
            Assert.Equal("no next contract", viewModel.GetType().GetProperty("ErrorText", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(viewModel));
        }
    }
}
