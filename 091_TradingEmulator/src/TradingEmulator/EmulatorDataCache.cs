using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading;

namespace TradingEmulator
{
    /// <summary>
    /// Items that the emulated trade server keeps between sessions (trades, order history), saved
    /// as a JSON file and read back when the cache is created.
    /// </summary>
    public sealed class EmulatorDataCache<T>
    {
        private readonly object sync = new object();
        private readonly string path;
        private readonly List<T> items;

        public EmulatorDataCache(string path)
        {
            this.path = path;
            this.items = File.Exists(path) ? JsonSerializer.Deserialize<List<T>>(File.ReadAllText(path)) ?? new List<T>() : new List<T>();
        }

        public void Add(T item)
        {
            lock (this.sync)
                this.items.Add(item);
        }

        public T[] Items
        {
            get
            {
                lock (this.sync)
                    return this.items.ToArray();
            }
        }

        /// <summary>
        /// Writes every item to the cache's file.
        /// </summary>
        public void WaitSaveAllData(CancellationToken token)
        {
            lock (this.sync)
            {
                token.ThrowIfCancellationRequested();
                Directory.CreateDirectory(Path.GetDirectoryName(this.path));
                File.WriteAllText(this.path, JsonSerializer.Serialize(this.items));
            }
        }
    }
}
