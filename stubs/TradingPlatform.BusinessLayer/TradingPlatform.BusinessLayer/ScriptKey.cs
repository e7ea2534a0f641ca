// Stand-in for the trading platform's API: the key of a user script (a strategy's script), kept in settings as its string.
using System;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class ScriptKey : IEquatable<ScriptKey>
    {
        private readonly string key;

        private ScriptKey(string key) => this.key = key;

        public static ScriptKey CreateScriptKeyFromString(string key) => new ScriptKey(key ?? throw new ArgumentNullException(nameof(key)));

        public bool Equals(ScriptKey other) => other != null && this.key == other.key;

        public override bool Equals(object obj) => this.Equals(obj as ScriptKey);

        public override int GetHashCode() => this.key.GetHashCode();

        public static bool operator ==(ScriptKey a, ScriptKey b) => a?.Equals(b) ?? b is null;

        public static bool operator !=(ScriptKey a, ScriptKey b) => !(a == b);

        public override string ToString() => this.key;
    }
}
