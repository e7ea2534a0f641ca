// Stand-in for the trading platform's API: what the platform knows of a script it loaded (an indicator or a strategy):
// its type, its name and its key (its folders and name).
using System;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class ScriptInfo
    {
        protected ScriptInfo(Type type, ScriptCreationType creationType, string[] folders)
        {
            this.Type = type;
            this.Name = type.Name;
            this.ScriptCreationType = creationType;
            this.Key = ScriptKey.CreateScriptKeyFromString(string.Join(ScriptKey.FolderSeparator, folders.Append(type.Name)));
        }

        /// <summary>The script's class, which the platform creates the script from.</summary>
        public Type Type { get; }

        public string Name { get; }

        public ScriptKey Key { get; }

        public ScriptCreationType ScriptCreationType { get; }

        public override string ToString() => this.Name;
    }
}
