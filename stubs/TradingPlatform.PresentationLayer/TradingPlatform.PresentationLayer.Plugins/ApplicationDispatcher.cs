// Stand-in for the trading platform's API: the application's dispatcher (its UI thread): the stand-in has none, so work
// sent to it runs at once (Invoke) or on a worker thread (InvokeAsync).
using System;
using System.Threading.Tasks;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ApplicationDispatcher : INativeDispatcher
    {
        public void Invoke(Action action) => action();

        public void InvokeAsync(Func<bool> action) => Task.Run(action);

        public void InvokeAsync<T>(Func<T> action) => Task.Run(action);
    }
}
