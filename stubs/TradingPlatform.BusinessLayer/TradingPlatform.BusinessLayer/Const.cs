// Stand-in for the trading platform's API: the platform's folders (its temp folder is the system's).
using System.IO;

namespace TradingPlatform.BusinessLayer
{
    public static partial class Const
    {
        public static readonly string TEMP_PATH = Path.GetTempPath();
    }
}
