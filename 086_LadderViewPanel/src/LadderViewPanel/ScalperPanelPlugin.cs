/*
 * Declares a public plugin class that derives from Plugin and adds no members of its own.
 */
using TradingPlatform.PresentationLayer.Plugins;

namespace LadderViewPanel;
public class ScalperPanelPlugin : Plugin
{
}
