/*
 * Random search with a fixed budget: every request draws each parameter uniformly from its range
 * with a per-key Random, and the run ends once more parameter sets have been handed out than the
 * expected iteration count. Initialize resets the handout counter and takes that count from Monte
 * Carlo metadata. SetTargetValue ignores the score and only counts results. Progress text shows
 * the expected count and how many sets were handed out.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace BacktestOptimizePanel;

public sealed class MonteCarloOptimizationAlgorithm : OptimizationAlgorithmBase
{
    public static OptimizationAlgorithmMetadata GetInfo()
    {
        return new MonteCarloOptimizationAlgorithmMetadata();
    }

    public override IList<SettingItem> Settings
    {
        get
        {
            var list = new List<SettingItem>();
            list.Add(new SettingItemInteger(Strings.MonteCarloIterationsCurrent(), m_IterationsCountCurent) { VisibilityMode = VisibilityMode.OnlyReadable });
            return list;
        }
        set
        {
            foreach (var item in value)
            {
                if (item.Name == Strings.MonteCarloIterationsCurrent())
                {
                    // Restoring a saved count sets both the result counter and the handout
                    // counter, so a resumed run continues its budget from that point.
                    m_TotalIteration = m_IterationsCountCurent = (int)item.Value;
                }
            }
            Log();
        }
    }

    public MonteCarloOptimizationAlgorithm()
    {
        // Fallback used when Initialize receives metadata of another type.
        m_IterationsCountExpected = 100;
    }

    public override void Initialize(OptimizationAlgorithmMetadata algorithmMetadata, IEnumerable<OptimizationValueItem> optimizationValues, CancellationToken token, IProgress<string> progress)
    {
        m_Progress = progress;
        m_Progress?.Report(Strings.Initializing());
        m_TotalIteration = 0;
        if (algorithmMetadata is MonteCarloOptimizationAlgorithmMetadata monteCarloProcessMetadata)
        {
            m_IterationsCountExpected = monteCarloProcessMetadata.IterationsCount;
        }

        m_OptimizationValues = optimizationValues.ToArray();
        m_Randoms = optimizationValues.ToDictionary(p => p.Key, (_) => new Random());
        Log();
    }

    private OptimizationValueItem[] m_OptimizationValues;
    private Dictionary<string, Random> m_Randoms;
    private int m_IterationsCountExpected;
    private int m_IterationsCountCurent;
    private int m_TotalIteration;
    private IProgress<string> m_Progress;

    public override (string Key, IEnumerable<OptimizationParametrValue> ParameterSet) GetParamtersForTargetCalucation(CancellationToken token)
    {
        // Counted before the set is built, so the value includes the set being returned;
        // IsFinished reads it.
        m_TotalIteration++;

        var result = new List<OptimizationParametrValue>();

        foreach (var item in m_OptimizationValues)
        {
            var random = m_Randoms[item.Key];
            result.Add(new OptimizationParametrValue
            {
                Key = item.Key,
                Value = CoreMath.RoundToIncrement(item.Min + (item.Max - item.Min) * random.NextDouble(), item.Increment)
            });
        }

        Log();

        return (Guid.NewGuid().ToString(), result);
    }

    public override bool IsFinished(CancellationToken token)
    {
        // Strictly greater: with an expected count of 100 this turns true only after the 101st
        // request.
        return m_TotalIteration > m_IterationsCountExpected;
    }

    public override void SetTargetValue(string key, double trgetFunctionValue)
    {
        // Results may arrive concurrently, so the counter is raised atomically; only the Settings
        // getter reads it.
        Interlocked.Increment(ref m_IterationsCountCurent);
        Log();
    }

    private void Log()
    {
        m_Progress?.Report($"{Strings.MonteCarloLogPrefix()}{m_IterationsCountExpected}{Strings.MonteCarloLogSeparator()}{m_TotalIteration}");
    }
}
