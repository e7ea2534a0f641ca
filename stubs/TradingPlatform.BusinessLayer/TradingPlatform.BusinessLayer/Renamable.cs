// Stand-in for the trading platform's API: a name that a list dialog validates: not empty and none of the excluded names.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class Renamable : IRenamable
    {
        public string Name { get; set; }

        public List<string> ExcludeNames { get; set; } = new List<string>();

        public bool IsNameAllowed(string name, ref string error)
        {
            if (string.IsNullOrWhiteSpace(name))
                error = "Name can't be empty";
            else if (this.ExcludeNames != null && this.ExcludeNames.Contains(name.Trim()))
                error = "Name is not allowed";
            else
                return true;
            return false;
        }
    }
}
