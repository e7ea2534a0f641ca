// Stand-in for the trading platform's API: the scripts of one kind that the platform loaded, one per key (the
// platform's own built-in ones and those of the modules it loads).
using System;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class ScriptsList<TScript> where TScript : ScriptInfo
    {
        private readonly List<TScript> scripts = new List<TScript>();

        /// <summary>The scripts loaded so far.</summary>
        public TScript[] All
        {
            get
            {
                lock (this.scripts)
                    return this.scripts.ToArray();
            }
        }

        /// <summary>Loads the script of this class that the user's module offers, kept in these folders (once a key).</summary>
        public TScript Register(Type type, params string[] folders) => this.Add(this.Create(type, ScriptCreationType.UserDefined, folders));

        protected abstract TScript Create(Type type, ScriptCreationType creationType, string[] folders);

        protected TScript Add(TScript script)
        {
            lock (this.scripts)
            {
                var loaded = this.scripts.FirstOrDefault(s => s.Key == script.Key);
                if (loaded != null)
                    return loaded;
                this.scripts.Add(script);
                return script;
            }
        }
    }
}
