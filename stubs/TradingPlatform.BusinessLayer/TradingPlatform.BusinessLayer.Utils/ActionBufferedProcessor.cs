// Stand-in for the trading platform's API: a queue of actions carried out one after another, in the order pushed, off
// the caller's thread (from Start on); an action that throws is logged and the next one runs.
using System;

namespace TradingPlatform.BusinessLayer.Utils
{
    public partial class ActionBufferedProcessor : BufferedProcessor<Action>
    {
        protected override void Process(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }
    }
}
