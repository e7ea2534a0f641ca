/*
 * Buffers trades through BufferedProcessor and hands each one to the Processor delegate, logging
 * any exception so it does not escape Process.
 */
using TradingPlatform.BusinessLayer.Utils;

namespace AccountPerformancePanel;

using System;
using TradingPlatform.BusinessLayer;

internal class ActionThrottler : BufferedProcessor<Trade>
{
    public Action<Trade> Processor { get; set; }

    protected override void Process(Trade subject)
    {
        try
        {
            Processor(subject);
        }
        catch (Exception exception)
        {
            Core.Instance.Loggers.Log(exception);
        }
    }

    public void ClearData() => Clear();
}
