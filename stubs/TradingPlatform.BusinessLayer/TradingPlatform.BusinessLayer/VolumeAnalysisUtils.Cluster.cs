// Stand-in for the trading platform's API: a field's group, and the largest font that fits a cluster cell (the same as
// the profiles' GetGroup and GetMaxFontSizeForHeight, under the names that the cluster renderer calls).
using System.Drawing;

namespace TradingPlatform.BusinessLayer
{
    public static partial class VolumeAnalysisUtils
    {
        public static VolumeAnalysisResultItemFieldTypeGroup GetResultItemFieldTypeGroup(VolumeAnalysisField field) => GetGroup(field);

        public static Font CreateFontBasedOnSize(int width, int height, bool bold) => GetMaxFontSizeForHeight(width, height, bold);
    }
}
