/*
 * Describes the close-position screen to the platform: GetInfo fills a PluginInfo with a name,
 * folder, title and template taken from the bm getters, and asks for a native window with a header
 * in the middle of the current screen.
 */
using a;
using OrderEntryPanel.ViewModels.ModifyScreens;
using OrderEntryPanel.Views.ModifyScreens;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace OrderEntryPanel
{
    public class ClosePositionScreen : PositionScreen<ClosePositionViewModel, ClosePositionScreenView>
    {
        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = bm.쒵(),
                FolderName = bm.쓢(),
                Title = loc.key(bm.쓀()),
                TemplateName = bm.쓴(),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    HeaderVisible = true,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.CurrentScreenMiddle,
                }
            };

        }
    }
}
