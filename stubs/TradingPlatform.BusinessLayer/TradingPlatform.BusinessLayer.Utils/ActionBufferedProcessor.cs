// Stand-in for the trading platform's API: a queue of actions carried out one after another, in the order pushed, off
// the caller's thread (from Start on); an action that throws is logged and the next one runs.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TradingPlatform.BusinessLayer.Utils
{
    public partial class ActionBufferedProcessor
    {
        private readonly Queue<Action> queue = new Queue<Action>();
        private bool started;
        private bool running;

        public void Start()
        {
            lock (this.queue)
                this.started = true;
            this.RunQueued();
        }

        public void Push(Action action)
        {
            lock (this.queue)
                this.queue.Enqueue(action);
            this.RunQueued();
        }

        private void RunQueued()
        {
            lock (this.queue)
            {
                if (!this.started || this.running || this.queue.Count == 0)
                    return;
                this.running = true;
            }

            Task.Run(() =>
            {
                while (true)
                {
                    Action action;
                    lock (this.queue)
                    {
                        if (this.queue.Count == 0)
                        {
                            this.running = false;
                            return;
                        }
                        action = this.queue.Dequeue();
                    }

                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        Core.Instance.Loggers.Log(ex);
                    }
                }
            });
        }
    }
}
