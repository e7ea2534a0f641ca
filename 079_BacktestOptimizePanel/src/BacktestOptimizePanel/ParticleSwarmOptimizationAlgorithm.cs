/*
 * Particle swarm search over the parameter ranges, run in rounds. Initialize places numParticles
 * particles at random coordinates with random speeds and opens a gate. Each request hands out the
 * next particle under a new GUID key, and once all particles of a round are out the gate closes so
 * that IsFinished blocks. A returned score updates that particle's best and the swarm's best, then
 * moves the particle. The first result after a full handout also resets the particle index, counts
 * an iteration and reopens the gate. Locking the key map guards this shared state.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;


namespace BacktestOptimizePanel;

public sealed class ParticleSwarmOptimizationAlgorithm : OptimizationAlgorithmBase
{
    public static OptimizationAlgorithmMetadata GetInfo()
    {
        return new ParticleSwarmOptimizationAlgorithmMetadata();
    }

    /// <summary>
    /// The getter captures progress plus one group for each outstanding key, holding that
    /// particle's settings; the setter restores the counters and best score, and applies particle
    /// settings only to keys still present in the map.
    /// </summary>
    public override IList<SettingItem> Settings
    {
        get
        {
            var list = new List<SettingItem>();
            list.Add(new SettingItemInteger(Strings.CurrentIterationKey(), m_IterationsCountCurent) { VisibilityMode = VisibilityMode.OnlyReadable });
            list.Add(new SettingItemInteger(Strings.CurrentParticleKey(), m_ParticalIndexCurrent) { VisibilityMode = VisibilityMode.OnlyReadable });
            list.Add(new SettingItemDouble(Strings.TargetFunctionMaxKey(), m_TargetFunctionResultMax) { VisibilityMode = VisibilityMode.OnlyReadable });
            list.Add(new SettingItemGroup(Strings.ParticlesKey(), m_KeyOfCoordinates.Select(p => new SettingItemGroup(p.Key, p.Value.Settings)).Cast<SettingItem>().ToList()));
            return list;
        }
        set
        {
            foreach (var item in value)
            {
                if (item.Name == Strings.CurrentIterationKey())
                {
                    m_IterationsCountCurent = (int)item.Value;
                }
                else if (item.Name == Strings.CurrentParticleKey())
                {
                    m_ParticalIndexCurrent = (int)item.Value;
                }
                else if (item.Name == Strings.TargetFunctionMaxKey())
                {
                    m_TargetFunctionResultMax = (double)item.Value;
                }
                else if (item.Name == Strings.ParticlesKey())
                {
                    foreach (SettingItem? partical in (IList<SettingItem>)item.Value)
                    {
                        if (m_KeyOfCoordinates.TryGetValue(partical.Name, out var p))
                        {
                            p.Settings = (IList<SettingItem>)partical.Value;
                        }
                    }
                }
            }
            Log();
        }
    }

    public ParticleSwarmOptimizationAlgorithm()
    {
        m_KeyOfCoordinates = new Dictionary<string, Partical>();
        // Created unset, so IsFinished waits until Initialize opens it.
        m_Lock = new ManualResetEventSlim();
    }

    public override void Initialize(OptimizationAlgorithmMetadata algorithmMetadata, IEnumerable<OptimizationValueItem> optimizationValues, CancellationToken token, IProgress<string> progress)
    {
        m_Progress = progress;
        m_Progress?.Report(Strings.Initializing());

        if (algorithmMetadata is not ParticleSwarmOptimizationAlgorithmMetadata particleSwarmAlgorithmMetadata)
        {
            throw new Exception(Strings.WrongMetadataType());
        }

        // A separate instance built from the given metadata supplies numParticles,
        // numOfIterations, omega, phi_P and phi_G for the whole run.
        m_PSOParameter = new ParticleSwarmOptimizationAlgorithmMetadata(particleSwarmAlgorithmMetadata);
        m_Randoms = new Random();

        int parametersCount = optimizationValues.Count();
        // double.MinValue lets any finite first score become the swarm best.
        m_TargetFunctionResultMax = double.MinValue;
        m_BestParticleCoordinates = new double[parametersCount];

        m_Particals = new Partical[m_PSOParameter.numParticles];
        // Keys from an earlier run are dropped, so their late results are ignored by
        // SetTargetValue.
        m_KeyOfCoordinates.Clear();
        m_OptimizationValues = optimizationValues.ToArray();

        for (int i = 0; i < m_PSOParameter.numParticles; i++)
        {
            Partical particle = new Partical(parametersCount);
            for (int j = 0; j < parametersCount; j++)
            {

                // Example: Min 10 and Max 20 give a span of 10, a start coordinate drawn from [10,
                // 20) and a start speed from [-10, 10), both passed through RoundToIncrement.
                var span = m_OptimizationValues[j].Max - m_OptimizationValues[j].Min;
                particle.CurrentCoordinates[j] = CoreMath.RoundToIncrement(GetRandUniform(m_OptimizationValues[j].Min, m_OptimizationValues[j].Max), m_OptimizationValues[j].Increment);
                particle.Speed[j] = CoreMath.RoundToIncrement(GetRandUniform(-span, span), m_OptimizationValues[j].Increment);
            }
            m_Particals[i] = particle;
        }

        Log();

        m_Lock.Set();
    }

    public override (string Key, IEnumerable<OptimizationParametrValue> ParameterSet) GetParamtersForTargetCalucation(CancellationToken token)
    {
        lock (m_KeyOfCoordinates)
        {
            // The index must be below the particle count; after a full handout the closed gate
            // holds IsFinished until SetTargetValue wraps the index back to 0.
            Partical particle = m_Particals[m_ParticalIndexCurrent];
            List<OptimizationParametrValue> parameters = new List<OptimizationParametrValue>();
            for (int i = 0; i < m_OptimizationValues.Length; i++)
            {
                parameters.Add(new OptimizationParametrValue { Key = m_OptimizationValues[i].Key, Value = particle.CurrentCoordinates[i] });
            }

            Log();

            var guid = Guid.NewGuid().ToString();
            // The key lets SetTargetValue find the particle a score belongs to, and a particle
            // gets a new key each round.
            m_KeyOfCoordinates[guid] = particle;
            m_ParticalIndexCurrent++;
            if (m_ParticalIndexCurrent >= m_Particals.Length)
            {
                // Closing the gate after the last particle makes IsFinished wait for a result
                // before the next round begins.
                m_Lock.Reset();
            }
            return (guid, parameters);
        }
    }

    public override void SetTargetValue(string key, double trgetFunctionValue)
    {
        lock (m_KeyOfCoordinates)
        {
            // Unknown keys and keys that were already answered are ignored, because each key is
            // removed on its first result.
            if (!m_KeyOfCoordinates.TryGetValue(key, out var particle))
            {
                return;
            }

            m_KeyOfCoordinates.Remove(key);

            // The first result after a full handout starts the next round; results for the other
            // particles of the finished round still update them through their keys.
            if (m_ParticalIndexCurrent >= m_Particals.Length)
            {
                m_ParticalIndexCurrent = 0;
                m_IterationsCountCurent++;
                m_Lock.Set();
            }

            // Bests are updated before the move, so the new speed already pulls toward bests that
            // include this score.
            CheckCoordinates(particle, trgetFunctionValue);
            CalculeteNewCoordinates(particle);

            Log();
        }
    }

    public override bool IsFinished(CancellationToken token)
    {
        // Blocks while a round is fully handed out and no result has reopened the gate; cancelling
        // the token ends the wait with OperationCanceledException.
        m_Lock.Wait(token);
        return m_IterationsCountCurent >= m_PSOParameter.numOfIterations;
    }

    private void CheckCoordinates(Partical partical, double targetFunctionResult)
    {
        partical.TargetFunctionValue = targetFunctionResult;

        // Strictly greater, so an equal score keeps the earlier best coordinates.
        if (partical.TargetFunctionValue > partical.BestParticalTargetFition)
        {
            partical.BestParticalTargetFition = partical.TargetFunctionValue;
            Array.Copy(partical.CurrentCoordinates, partical.BestCoordinates, partical.CurrentCoordinates.Length);

            // The swarm best is checked only when a personal best improves, which is enough
            // because it is the maximum of all personal bests.
            if (partical.BestParticalTargetFition > m_TargetFunctionResultMax)
            {
                m_TargetFunctionResultMax = partical.BestParticalTargetFition;
                Array.Copy(partical.BestCoordinates, m_BestParticleCoordinates, partical.BestCoordinates.Length);
            }
        }
    }

    private void CalculeteNewCoordinates(Partical partical)
    {
        for (int i = 0; i < partical.CurrentCoordinates.Length; i++)
        {
            // Random factors are uniform in [0, 1); only the resulting speed is snapped to the
            // parameter increment.
            double rand_p = m_Randoms.NextDouble();
            double rand_g = m_Randoms.NextDouble();

            // Example: omega 0.5, speed 2, phi_P 1, rand_p 0.4, personal best 14, current 12,
            // phi_G 1, rand_g 0.5 and swarm best 18 give 1 + 0.8 + 3 = 4.8 before rounding, moving
            // the coordinate to about 16.8.
            partical.Speed[i] = m_PSOParameter.omega * partical.Speed[i]
               + m_PSOParameter.phi_P * rand_p
               * (partical.BestCoordinates[i] - partical.CurrentCoordinates[i])
               + m_PSOParameter.phi_G * rand_g
               * (m_BestParticleCoordinates[i] - partical.CurrentCoordinates[i]);

            partical.Speed[i] = CoreMath.RoundToIncrement(partical.Speed[i], m_OptimizationValues[i].Increment);
            partical.CurrentCoordinates[i] += partical.Speed[i];

            // Coordinates are clamped to [Min, Max], and the speed is left as it is.
            if (partical.CurrentCoordinates[i] > m_OptimizationValues[i].Max)
            {
                partical.CurrentCoordinates[i] = m_OptimizationValues[i].Max;
            }

            if (partical.CurrentCoordinates[i] < m_OptimizationValues[i].Min)
            {
                partical.CurrentCoordinates[i] = m_OptimizationValues[i].Min;
            }
        }
    }

    private void Log()
    {
        // Reads m_PSOParameter, so Initialize must have run first.
        m_Progress?.Report($"{Strings.IterationLabel()}{m_IterationsCountCurent}{Strings.CountSeparator()}{m_PSOParameter.numOfIterations}{Strings.ParticleLabel()}{m_ParticalIndexCurrent}{Strings.CountSeparator()}{m_PSOParameter.numParticles}");
    }

    private double GetRandUniform(double a, double b)
    {
        // Uniform in [a, b), because NextDouble returns values in [0, 1).
        return m_Randoms.NextDouble() * (b - a) + a;
    }

    private Partical[] m_Particals;
    private readonly Dictionary<string, Partical> m_KeyOfCoordinates;
    private ParticleSwarmOptimizationAlgorithmMetadata m_PSOParameter;
    private Random m_Randoms;
    private OptimizationValueItem[] m_OptimizationValues;
    private IProgress<string> m_Progress;
    private readonly ManualResetEventSlim m_Lock;

    private int m_IterationsCountCurent;
    private int m_ParticalIndexCurrent;
    private double m_TargetFunctionResultMax;
    /// <summary>
    /// Coordinates of the swarm's best score, sized to the parameter count and copied over on each
    /// improvement.
    /// </summary>
    private double[] m_BestParticleCoordinates;
}
