using System.Linq;
using System.Reflection;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using Xunit;

namespace Program.Tests
{
    /// <summary>042's chart trading tools (issue 3).</summary>
    public class TradingToolsTests
    {
        [Fact]
        public void OrderLineStyleTakesBackTheOcoVisibilityAndDragByLineChosenInItsSettings()
        {
            var type = typeof(TradingToolBaseStyle).Assembly.GetType("TradingPlatform.PresentationLayer.Plugins.LinesPro.OCOOrderLineStyle");
            var style = (TradingToolBaseStyle)System.Activator.CreateInstance(type, "Order");
            var settings = style.Settings;
            Assert.False((bool)settings.GetItemByName("쓺쓁").Value);
            var oco = (SettingItemSelectorLocalized)settings.GetItemByName("Order쒌쒒");
            Assert.Equal(3, oco.Items.Count);

            settings.GetItemByName("쓺쓁").Value = true;
            oco.Value = oco.Items.First(i => (int)i.Value == (int)TradingToolBaseStyleElementVisibility.Hidden);
            style.Settings = settings;

            Assert.True((bool)type.GetProperty("MovedByLine").GetValue(style));
            Assert.Equal(TradingToolBaseStyleElementVisibility.Hidden, type.GetProperty("OCOVisibility").GetValue(style));
        }
    }
}
