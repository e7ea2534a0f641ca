// The host's utility library: items pushed from any thread are processed one at a time, in order, by a worker thread.
using System.Collections.Concurrent;
using System.Threading;

namespace Mitano.Utilities.BufferedProcessor
{
    public abstract class BufferedProcessor<T>
    {
        private BlockingCollection<T> queue;
        private Thread worker;

        public void Start()
        {
            var items = this.queue = new BlockingCollection<T>();
            this.worker = new Thread(() =>
            {
                foreach (var item in items.GetConsumingEnumerable())
                    this.Process(item);
            }) { IsBackground = true, Name = this.GetType().Name };
            this.worker.Start();
        }

        public void Push(T item)
        {
            var items = this.queue;
            if (items != null && !items.IsAddingCompleted)
            {
                try { items.Add(item); } catch (System.InvalidOperationException) { }
            }
        }

        // Items already pushed are still processed; later ones are dropped.
        public void Stop() => this.queue?.CompleteAdding();

        protected abstract void Process(T subject);
    }
}
