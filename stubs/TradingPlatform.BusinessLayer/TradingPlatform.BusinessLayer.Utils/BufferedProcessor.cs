// Stand-in for the trading platform's API: items pushed from any thread are processed one at a time, in order, by a
// worker thread, from Start until Stop; Clear drops those still waiting.
using System.Collections.Concurrent;
using System.Threading;

namespace TradingPlatform.BusinessLayer.Utils
{
    public abstract partial class BufferedProcessor<T>
    {
        private BlockingCollection<T> queue;

        public void Start()
        {
            var items = this.queue = new BlockingCollection<T>();
            new Thread(() =>
            {
                foreach (var item in items.GetConsumingEnumerable())
                    this.Process(item);
            }) { IsBackground = true, Name = this.GetType().Name }.Start();
        }

        public void Push(T item)
        {
            var items = this.queue;
            if (items != null && !items.IsAddingCompleted)
            {
                try { items.Add(item); } catch (System.InvalidOperationException) { }
            }
        }

        /// <summary>Items already pushed are still processed; later ones are dropped.</summary>
        public void Stop() => this.queue?.CompleteAdding();

        protected void Clear()
        {
            var items = this.queue;
            while (items != null && items.TryTake(out _))
            {
            }
        }

        protected abstract void Process(T subject);
    }
}
