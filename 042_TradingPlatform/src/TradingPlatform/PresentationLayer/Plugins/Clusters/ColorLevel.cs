/*
 * Holds one coloring threshold together with the custom session container chosen for it, which may
 * be null. DefaultClusterColoringType creates these and edits both fields through its settings.
 */
namespace TradingPlatform.PresentationLayer.Plugins.Clusters;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

class ColorLevel
{
    private ClusterCustomColoringLevel _level;
    private CustomSessionsContainer _sessionsContainer;

    public ClusterCustomColoringLevel Level
    {
        get => _level;
        set => _level = value;
    }

    public CustomSessionsContainer SessionsContainer
    {
        get => _sessionsContainer;
        set => _sessionsContainer = value;
    }
}
