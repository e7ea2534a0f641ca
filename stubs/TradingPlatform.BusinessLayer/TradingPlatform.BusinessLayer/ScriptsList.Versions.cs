// Stand-in for the trading platform's API: a loaded script's new version takes the place of the one of its key.
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class ScriptsList<TScript>
    {
        /// <summary>Puts the script in place of the loaded one of its key; tells whether one was loaded.</summary>
        protected bool Replace(TScript script)
        {
            lock (this.scripts)
            {
                bool loaded = this.scripts.RemoveAll(s => s.Key == script.Key) > 0;
                this.scripts.Add(script);
                return loaded;
            }
        }
    }
}
