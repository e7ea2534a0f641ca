using EmulatorBasedHelper;
using EmulatorBasedHelper.CustomRequests;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Serialization;
using TradingPlatform.BusinessLayer.Utils;

namespace BacktestOptimizePanel.Backtests
{
    /// <summary>
    /// Результат обработки заданий процессором значений на разных потоках
    /// </summary>
    internal sealed partial class MultithreadedProcessingResults : IMultithreadedProcessingResults, IDisposable
    {
        /// <summary>
        /// Список результатов обработки
        /// </summary>
        private readonly List<OptimizationByTradeResult> results;

        /// <summary>
        /// Получить список результатов обработки
        /// </summary>
        public IEnumerable<OptimizationByTradeResult> Results
        {
            // Callers get the live list rather than a copy, so enumerating it while Add or Remove
            // runs on another thread is not guarded here.
            get { return results; }
        }

        public MultithreadedProcessingResults()
        {
            results = new List<OptimizationByTradeResult>();
        }

        /// <summary>
        /// Добавить результат обработки
        /// </summary>
        /// <param name="result">Результат обработки</param>
        public void Add(OptimizationByTradeResult result)
        {
            // The result is appended before subscribers hear of it, so a handler that reads
            // Results already sees the new entry.
            results.Add(result);
            OnResultAdded?.Invoke(result);
        }

        /// <summary>
        /// Удалить результат обработки
        /// </summary>
        /// <param name="result">Результат обработки</param>
        public void Remove(OptimizationByTradeResult result)
        {
            // The result is disposed and its stored data removed before it leaves the list and
            // before subscribers hear of it, so handlers get an object that is already disposed.
            result.Dispose();
            result.DeleteFiles();
            results.Remove(result);
            OnResultRemoved?.Invoke(result);
        }

        /// <summary>
        /// Событие добавления результата обработки
        /// </summary>
        public event Action<OptimizationByTradeResult> OnResultAdded;

        /// <summary>
        /// Событие удаления результата обработки
        /// </summary>
        public event Action<OptimizationByTradeResult> OnResultRemoved;

        /// <summary>
        /// Saving is a no-op; results are only read back from disk by Load.
        /// </summary>
        public void Save()
        {
        }

        /// <summary>
        /// Загрузить результат с диска
        /// </summary>
        /// <param name="strategyInfo">Информация о стратегии</param>
        public void Load(StrategyInfo strategyInfo)
        {
            // Any failure to enumerate the strategy folder, including a folder that does not exist
            // yet, is logged and leaves the list as it was.
            try
            {
                //Load saved results
                var scriptDataPath = Const.SCRIPTS_DATA_PATH;
                // Results live under the scripts data path, then the optimization folder, then one
                // subfolder per strategy key, with one folder per stored optimization run.
                var optimizPath = Constants.OptimizePath;
                var directories = Directory.EnumerateDirectories(
                    Path.Combine(scriptDataPath, optimizPath, strategyInfo.Key.ToString().EncodeFilePathPart()));
                foreach (var optimizationFolderPath in directories)
                {
                    // One unreadable run folder is logged and skipped so that the remaining runs
                    // still load.
                    try
                    {
                        // Loaded results go straight into the list without raising OnResultAdded,
                        // so subscribers attached before Load are not told about them.
                        results.Add(new OptimizationByTradeResult(strategyInfo, optimizationFolderPath));
                    }
                    catch (Exception exception)
                    {
                        Core.Instance.Loggers.Log(exception);
                    }
                }
            }
            catch (Exception exception)
            {
                Core.Instance.Loggers.Log(exception);
            }
        }

        /// <summary>
        /// Реализация очистки памяти
        /// </summary>
        public void Dispose()
        {
            // Results are disposed but stay in the list and their data on disk is kept, unlike
            // Remove.
            foreach (var result in Results)
            {
                result.Dispose();
            }
        }
    }
}
