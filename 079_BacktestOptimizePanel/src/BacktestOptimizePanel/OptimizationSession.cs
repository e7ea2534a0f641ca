namespace BacktestOptimizePanel
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using SimulationEnvironmentControls.Models;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Serialization;
    using TradingPlatform.BusinessLayer.Utils;

    /// <summary>
    /// An optimization run as it is saved when it is interrupted (its environment, strategy settings, optimizer
    /// settings, parameters, target and the algorithm's progress) and restored to be resumed. One per strategy, in
    /// the strategy's folder of runs.
    /// </summary>
    internal sealed class OptimizationSession
    {
        private const string FileName = "optimizationSession.xml";

        public BacktestingEnvironment Environment { get; set; }

        public StrategyInfo Strategy { get; set; }

        public IList<SettingItem> StrategySettings { get; set; }

        public OptimizationManager OptimizationManager { get; set; }

        public OptimizationParameters OptimizationParameters { get; set; }

        public ObjectiveFunction Function { get; set; }

        /// <summary>The algorithm's progress.</summary>
        public IList<SettingItem> Settings { get; set; }

        private readonly string path;

        public OptimizationSession(StrategyInfo strategy)
        {
            Strategy = strategy;
            path = Path.Combine(Const.SCRIPTS_DATA_PATH, Constants.OptimizePath, strategy.Key.ToString().EncodeFilePathPart(), FileName);
        }

        public void SaveSettings()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            Serializer.SerializeXML(path, new List<IXElementSerialization>
            {
                new SettingItemGroup(nameof(Environment), Environment.Settings),
                new SettingItemGroup(nameof(StrategySettings), StrategySettings),
                new SettingItemGroup(nameof(OptimizationManager), OptimizationManager.Settings),
                new SettingItemGroup(nameof(OptimizationParameters), OptimizationParameters.Settings),
                new SettingItemGroup(nameof(Function), Function.Settings),
                new SettingItemGroup(nameof(Settings), Settings),
            });
        }

        /// <summary>
        /// Reads the saved run; throws when there is none. The file is removed: a run is resumed once.
        /// </summary>
        public void RestoreSettings()
        {
            var items = Serializer.DeserializeXML(path, out _, SettingItem.DesserrializationFabric).Cast<SettingItem>().ToList();
            File.Delete(path);
            IList<SettingItem> Group(string name) => (IList<SettingItem>)items.GetItemByName(name).Value;
            Environment = new BacktestingEnvironment { Settings = Group(nameof(Environment)).ToList() };
            StrategySettings = Group(nameof(StrategySettings));
            OptimizationManager = new OptimizationManager { Settings = Group(nameof(OptimizationManager)) };
            OptimizationParameters = new OptimizationParameters { Settings = Group(nameof(OptimizationParameters)) };
            Function = new ObjectiveFunction { Settings = Group(nameof(Function)) };
            Settings = Group(nameof(Settings));
        }
    }
}
