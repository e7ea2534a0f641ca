/*
 * Random search that keeps drawing an independent uniform sample of every parameter until some
 * backtest scores at least the finish target. Initialize has to run first: it stores the parameter
 * ranges, gives each parameter key its own Random and resets the running maximum. Each request
 * returns a fresh sample under a new GUID key, and SetTargetValue only raises the maximum that
 * IsFinished compares with the target, so keys are never matched back to samples.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace BacktestOptimizePanel;

public sealed class LasVegasOptimizationAlgorithm : OptimizationAlgorithmBase
{
    public static OptimizationAlgorithmMetadata GetInfo()
    {
        return new LasVegasOptimizationAlgorithmMetadata();
    }

    /// <summary>
    /// Shows the best score so far as a read-only item; the setter restores it from an item of the
    /// same name, and the cast needs Value to be a boxed double.
    /// </summary>
    public override IList<SettingItem> Settings
    {
        get
        {
            var list = new List<SettingItem>();
            list.Add(new SettingItemDouble(Strings.LasVegasTargetMax(), m_TargetFunctionResultMax) { VisibilityMode = VisibilityMode.OnlyReadable });

            return list;
        }
        set
        {
            foreach (var item in value)
            {
                if (item.Name == Strings.LasVegasTargetMax())
                {
                    m_TargetFunctionResultMax = (double)item.Value;
                }
            }
            Log();
        }
    }

    public override void Initialize(OptimizationAlgorithmMetadata algorithmMetadata, IEnumerable<OptimizationValueItem> optimizationValues, CancellationToken token, IProgress<string> progress)
    {
        m_Progress = progress;
        m_Progress?.Report(Strings.Initializing());
        m_OptimizationValues = optimizationValues.ToArray();
        m_Randoms = optimizationValues.ToDictionary(q => q.Key, q => new Random());

        // With any other metadata type the target keeps its current value, 0 on a new instance, so
        // any score of 0 or more ends the run.
        if (algorithmMetadata is LasVegasOptimizationAlgorithmMetadata lasVegasAlgorithmMetadaa)
        {
            m_FinishTargetValue = lasVegasAlgorithmMetadaa.FinishTargetValue;
        }

        m_TargetFunctionResultMax = double.NegativeInfinity;

        Log();
    }
    private OptimizationValueItem[] m_OptimizationValues;
    private Dictionary<string, Random> m_Randoms;

    private double m_FinishTargetValue;
    private double m_TargetFunctionResultMax;

    private IProgress<string> m_Progress;
    public override (string Key, IEnumerable<OptimizationParametrValue> ParameterSet) GetParamtersForTargetCalucation(CancellationToken token)
    {
        var parameterSet = new List<OptimizationParametrValue>();

        foreach (var item in m_OptimizationValues)
        {
            var random = m_Randoms[item.Key];
            // Example: Min 10, Max 20 and NextDouble 0.37 give 10 + 10 × 0.37 = 13.7, which
            // RoundToIncrement then aligns with the item's Increment.
            parameterSet.Add(new OptimizationParametrValue
            {
                Key = item.Key,
                Value = CoreMath.RoundToIncrement(item.Min + (item.Max - item.Min) * random.NextDouble(), item.Increment)
            });
        }

        return (Guid.NewGuid().ToString(), parameterSet);
    }

    public override bool IsFinished(CancellationToken token)
    {
        // Example: with target 1.5 and scores 0.8, 1.2, 1.6 arriving in that order, this turns
        // true only after the third, since the maximum starts at negative infinity.
        return m_TargetFunctionResultMax >= m_FinishTargetValue;
    }

    public override void SetTargetValue(string key, double trgetFunctionValue)
    {
        // Scores arrive on the backtests' threads, so the running maximum is updated under a lock.
        lock (m_Randoms)
        {
            m_TargetFunctionResultMax = Math.Max(m_TargetFunctionResultMax, trgetFunctionValue);
        }
        Log();
    }

    private void Log()
    {
        m_Progress?.Report($"{Strings.LasVegasLogPrefix()}{m_TargetFunctionResultMax}");
    }
}
