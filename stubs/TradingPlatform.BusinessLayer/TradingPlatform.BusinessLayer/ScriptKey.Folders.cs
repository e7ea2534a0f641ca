// Stand-in for the trading platform's API: a script key names the folders that hold the script, then the script.
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class ScriptKey
    {
        internal const string FolderSeparator = "/";

        /// <summary>The folders that hold the script, outermost first.</summary>
        public string[] FoldersHierarchy => this.key.Split(FolderSeparator).SkipLast(1).ToArray();
    }
}
