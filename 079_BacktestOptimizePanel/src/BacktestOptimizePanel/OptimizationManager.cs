/*
 * Holds the chosen optimization algorithm and how many backtests may run at once, and exposes both
 * through Settings as a list of setting items that ICustomizable lets the platform edit and store.
 * The getter builds items named "Algoritmus", "Stupeň paralelizace" and "Nastavení parametrů", and
 * the setter matches incoming items by the same names, so both sides must change together.
 */
namespace BacktestOptimizePanel
{
    using System.Collections.Generic;
    using System.Linq;
    using TradingPlatform.BusinessLayer;

    internal sealed class OptimizationManager : ICustomizable
    {
        private const string AlgorithmName = "AlgorithmName";
        private const string AlgorithmSettings = "AlgorithmSettings";

        private OptimizationAlgorithmMetadata currentOptimizationAlgorithm;
        private int degreeOfParallelism;

        public OptimizationAlgorithmMetadata CurrentOptimizationAlgorithm
        {
            get => currentOptimizationAlgorithm;
            set => currentOptimizationAlgorithm = value;
        }

        public int DegreeOfParallelism
        {
            get => degreeOfParallelism;
            set => degreeOfParallelism = value;
        }

        public IList<SettingItem> Settings
        {
            // A new list is built on every read; the group wraps the current algorithm's own
            // settings list.
            get => new List<SettingItem>
            {
                new SettingItemString("Algoritmus", CurrentOptimizationAlgorithm.Name),
                new SettingItemInteger("Stupeň paralelizace",   DegreeOfParallelism),
                new SettingItemGroup("Nastavení parametrů", CurrentOptimizationAlgorithm.Settings),
            };
            set
            {
                // Order matters: "Nastavení parametrů" applies to whichever algorithm is current
                // when it is reached, and a later "Algoritmus" item replaces it with a fresh
                // instance. Unknown names are ignored.
                foreach(var v in value)
                {
                    switch (v.Name)
                    {
                        case "Stupeň paralelizace":
                            this.DegreeOfParallelism = (int)v.Value;
                            break;
                        case "Algoritmus":
                            string name = (string)v.Value;
                            // A name matching no algorithm leaves the current algorithm null.
                            this.CurrentOptimizationAlgorithm = AllAvailableAlgorithms.FirstOrDefault(s => s.Name == name);
                            break;
                        case "Nastavení parametrů":
                            this.CurrentOptimizationAlgorithm.Settings = (IList<SettingItem>)v.Value;
                            break;
                    }
                }
            }
        }

        public OptimizationManager()
        {
            // Defaults to three parallel backtests and the first listed algorithm.
            this.DegreeOfParallelism = 3;
            this.CurrentOptimizationAlgorithm = AllAvailableAlgorithms.FirstOrDefault();
        }

        /// <summary>
        /// Builds new instances on every access, so each lookup returns objects whose settings are
        /// not shared with earlier ones.
        /// </summary>
        public static IEnumerable<OptimizationAlgorithmMetadata> AllAvailableAlgorithms => new OptimizationAlgorithmMetadata[]
        {
            new BruteforceOptimizationAlgorithmMetadata(),
            new MonteCarloOptimizationAlgorithmMetadata(),
            new LasVegasOptimizationAlgorithmMetadata(),
            new ParticleSwarmOptimizationAlgorithmMetadata()
        };
    }
}
