/*
 * Keeps the settings needed to backtest one strategy and moves them to and from a per-strategy
 * folder of XML files. Save writes six files: backtesting, strategy, interactive mode, player
 * mode, processing mode and allowed time frames settings. Load reads the same six, throwing with a
 * specific message as soon as the folder or a file is missing. It copies saved strategy values
 * onto the strategy's current settings by name and then deletes the folder, so each Save supports
 * one successful Load.
 */
using BacktestOptimizePanel;
using EmulatorBasedHelper.CustomRequests;
using EmulatorBasedHelper.InteractiveModeHelpers;
using EmulatorBasedHelper.ProcessingModeHelpers;
using SimulationEnvironmentControls.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Serialization;
using TradingPlatform.BusinessLayer.Utils;

namespace Кораблик
{
    /// <summary>
    /// Настройки тестирования
    /// </summary>
    internal sealed class CommonBacktestingEnvironment
    {
        /// <summary>
        /// Folder under the scripts data path and Constants.BacktestingPath, named after the
        /// strategy key encoded for use in a path.
        /// </summary>
        private readonly string filePath;
        public BacktestingEnvironment backtestingEnvironment;
        public StrategyInfo strategyInfo;
        public IList<SettingItem> strategySettings;
        public InteractiveModeOptions interactiveModeOptions;
        public PlayerModeOptions playerOptions;
        public ProcessingModeOptions processingModeOptions;

        public IList<SettingItem> backtestingSettings;

        public CommonBacktestingEnvironment(StrategyInfo strategyInfo)
        {
            this.strategyInfo = strategyInfo;
            // Holds the list object that strategyInfo.Settings returns, so the value writes in
            // Load change items in that list.
            strategySettings = strategyInfo.Settings;
            filePath = Path.Combine(Const.SCRIPTS_DATA_PATH, Constants.BacktestingPath, strategyInfo.Key.ToString().EncodeFilePathPart());
        }

        /// <summary>
        /// Загрузить параметры
        /// </summary>
        public void Load()
        {
            // Fields are assigned as each file is read, so a missing later file throws after
            // earlier fields have already been replaced.
            if (!Directory.Exists(filePath))
            {
                throw new Exception(Strings.MsgBacktestingSettingsNotFound);
            }

            var backtestingSettingsFilePath = Path.Combine(filePath, Constants.BacktestingSettingsFileName);
            if (!File.Exists(backtestingSettingsFilePath))
            {
                throw new Exception(Strings.MsgBacktestingSettingsNotFound);
            }

            // One version variable is passed by reference to every read and is not checked
            // afterwards.
            double versionLoad = default;

            // Deserialized items are cast back to SettingItem, and the backtesting settings go
            // into a new BacktestingEnvironment.
            backtestingEnvironment = new BacktestingEnvironment { Settings = Serializer.DeserializeXML<SettingItem>(backtestingSettingsFilePath, ref versionLoad, SettingItem.DesserrializationFabric).ConvertAll(x => (SettingItem)x) };

            var strategySettingsFilePath = Path.Combine(filePath, Constants.StrategySettingsFileName);
            if (!File.Exists(strategySettingsFilePath))
            {
                throw new Exception(Strings.MsgStrategySettingsNotFound);
            }
            // Saved strategy settings are merged by name: only Value is copied, saved names with
            // no current setting are skipped, and current settings absent from the file keep their
            // values.
            foreach (var setting in Serializer.DeserializeXML<SettingItem>(strategySettingsFilePath, ref versionLoad, SettingItem.DesserrializationFabric).ConvertAll(x => (SettingItem)x))
            {
                var setingItem = strategySettings.GetItemByName(setting.Name);
                if (setingItem != null)
                {
                    setingItem.Value = setting.Value;
                }
            }

            // Path.Combine over a one-element array returns that element, so this is simply the
            // file path inside the folder.
            var interactiveEmulationModeSettingsFilePath = Path.Combine(new string[] { Path.Combine(filePath, Constants.InteractiveEmulationModeSettingsFileName) });
            if (!File.Exists(interactiveEmulationModeSettingsFilePath))
            {
                throw new Exception(Strings.MsgInteractiveSettingsNotFound);
            }
            interactiveModeOptions = new InteractiveModeOptions { Settings = Serializer.DeserializeXML<SettingItem>(interactiveEmulationModeSettingsFilePath, ref versionLoad, SettingItem.DesserrializationFabric).ConvertAll(x => (SettingItem)x) };

            var playerModeSettingsPath = Path.Combine(new string[] { Path.Combine(filePath, Constants.PlayerModeSettingsFileName) });
            if (!File.Exists(playerModeSettingsPath))
            {
                throw new Exception(Strings.MsgPlayerSettingsNotFound);
            }
            playerOptions = new PlayerModeOptions { Settings = Serializer.DeserializeXML<SettingItem>(playerModeSettingsPath, ref versionLoad, SettingItem.DesserrializationFabric).ConvertAll(x => (SettingItem)x) };

            var processingModeSettingsPath = Path.Combine(new string[] { Path.Combine(filePath, Constants.ProcessingModeSettingsFileName) });
            if (!File.Exists(processingModeSettingsPath))
            {
                throw new Exception(Strings.MsgProcessingSettingsNotFound);
            }
            processingModeOptions = new ProcessingModeOptions { Settings = Serializer.DeserializeXML<SettingItem>(processingModeSettingsPath, ref versionLoad, SettingItem.DesserrializationFabric).ConvertAll(x => (SettingItem)x) };

            var allowedTimeFramesPath = Path.Combine(filePath, Constants.AllowedTimeFramesFileName);
            if (!File.Exists(allowedTimeFramesPath))
            {
                throw new Exception(Strings.MsgAllowedTimeFramesNotFound);
            }
            backtestingSettings = Serializer.DeserializeXML<SettingItem>(allowedTimeFramesPath, ref versionLoad, SettingItem.DesserrializationFabric).ConvertAll(x => (SettingItem)x);

            // Recursive delete after all six reads succeed; a second Load without a new Save
            // throws the not-found message.
            Directory.Delete(filePath, true);
        }

        /// <summary>
        /// Сохранить параметры
        /// </summary>
        public void Save()
        {
            // backtestingEnvironment, the three mode options and backtestingSettings must already
            // be set, by a previous Load or by the caller.
            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }

            // Each list is copied into a List of IXElementSerialization for the serializer; the
            // file names match those Load reads, so Save followed by Load restores the same
            // values.
            Serializer.SerializeXML(Path.Combine(filePath, Constants.BacktestingSettingsFileName), new System.Collections.Generic.List<IXElementSerialization>(backtestingEnvironment.Settings));

            Serializer.SerializeXML(Path.Combine(filePath, Constants.StrategySettingsFileName), new System.Collections.Generic.List<IXElementSerialization>(strategySettings));

            Serializer.SerializeXML(Path.Combine(filePath, Constants.InteractiveEmulationModeSettingsFileName), new System.Collections.Generic.List<IXElementSerialization>(interactiveModeOptions.Settings));

            Serializer.SerializeXML(Path.Combine(filePath, Constants.PlayerModeSettingsFileName), new System.Collections.Generic.List<IXElementSerialization>(playerOptions.Settings));

            Serializer.SerializeXML(Path.Combine(filePath, Constants.ProcessingModeSettingsFileName), new System.Collections.Generic.List<IXElementSerialization>(processingModeOptions.Settings));

            Serializer.SerializeXML(Path.Combine(filePath, Constants.AllowedTimeFramesFileName), new System.Collections.Generic.List<IXElementSerialization>(backtestingSettings));
        }
    }
}
