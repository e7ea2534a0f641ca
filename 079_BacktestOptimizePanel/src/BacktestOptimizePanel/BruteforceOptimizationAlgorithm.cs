/*
 * Enumerates every combination of the varied strategy parameters as a grid and hands the
 * combinations out one at a time for calculation. Initialize builds the whole list up front and
 * keys each entry with a fresh GUID. GetParamtersForTargetCalucation returns entries in list
 * order, SetTargetValue counts finished ones, and IsFinished compares that count with the list
 * size. The counter is also exposed through Settings so that a saved count can be restored, and
 * progress text is reported after initialization, after each completion and after each restore.
 */
using BacktestOptimizePanel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;

namespace BacktestOptimizePanel
{
    /// <summary>
    /// Реализация алгоритма перебора
    /// </summary>
    public sealed class BruteforceOptimizationAlgorithm : OptimizationAlgorithmBase
    {
        /// <summary>
        /// Returns a new metadata object that describes this algorithm.
        /// </summary>
        public static OptimizationAlgorithmMetadata GetInfo()
        {
            return new BruteforceOptimizationAlgorithmMetadata();
        }

        /// <summary>
        /// Задания на расчет
        /// </summary>
        private List<(string, IEnumerable<OptimizationParametrValue>)> optimizationParameters;

        /// <summary>
        /// Выданные задания в рамках одного провода расчетов
        /// </summary>
        private int parametrsGiven;

        /// <summary>
        /// Рассчитанные значения в рамках одного провода расчетов
        /// </summary>
        private int parametrsCalculatedInSession;

        /// <summary>
        /// Sink for the progress text passed to Initialize; when it is null, reports are skipped.
        /// </summary>
        private IProgress<string> progress;

        public override IList<SettingItem> Settings
        {
            get
            {
                // The only setting is the completed count, hidden from the interface, with a
                // minimum of 0.
                List<SettingItem> settingItems = new List<SettingItem>
                {
                    new SettingItemInteger(Strings.BruteforceOptimizationAlgorithmSettingParallelProgressIndicatorCount, parametrsCalculatedInSession, 0)
                    {
                        VisibilityMode = VisibilityMode.HideInInterface
                    }
                };

                return settingItems;
            }
            set
            {
                foreach (var item in value)
                {
                    if (item.Name == Strings.BruteforceOptimizationAlgorithmSettingParallelProgressIndicatorCount)
                    {
                        // Restoring the count into both counters makes the next combination handed
                        // out the one at that index, and IsFinished treats the earlier ones as
                        // done; for example, a saved value of 4 resumes at entry 4.
                        parametrsGiven = parametrsCalculatedInSession = (int)item.Value;
                    }
                }

                NotifyProgress();
            }
        }

        /// <summary>
        /// Получить задания на расчет
        /// </summary>
        /// <param name="algorithmMetadata">Метаданные алгоритма расчета</param>
        /// <param name="optimizationValues">Варьируемые параметры стратегии</param>
        /// <param name="token">Токен отмены перебора</param>
        /// <param name="progress">Прогресс перебора</param>
        public override void Initialize(OptimizationAlgorithmMetadata algorithmMetadata, IEnumerable<OptimizationValueItem> optimizationValues, CancellationToken token, IProgress<string> progress)
        {
            this.progress = progress;
            progress?.Report(Strings.OptimizationAlgorithmInitialize);

            parametrsGiven = 0;
            parametrsCalculatedInSession = 0;
            optimizationParameters = new List<(string, IEnumerable<OptimizationParametrValue>)>();


            // The first combination puts every parameter at its Min.
            List<OptimizationParametrValue> base_params =
                optimizationValues.Select(x => new OptimizationParametrValue()
                {
                    Key = x.Key,
                    Value = x.Min
                }).ToList();

            optimizationParameters.Add((Guid.NewGuid().ToString(), base_params));
            var dict = optimizationValues.ToDictionary(x => x.Key, x => x);

            foreach (OptimizationValueItem param in optimizationValues)
            {
                // A zero increment leaves the parameter fixed at its Min and adds no entries.
                if (param.Increment == 0)
                    continue;
                // Each parameter multiplies the list. Because c fixes the count before this pass,
                // only combinations from earlier parameters are extended, not the ones being added
                // now. For example, A 1..3 step 1 and B 0..1 step 1 give (1,0), then (2,0),(3,0),
                // then (1,1),(2,1),(3,1), six in all.
                for (int i = 0, c = optimizationParameters.Count; i < c; i++)
                {
                    for (double v = param.Min + param.Increment; v <= param.Max; v += param.Increment)
                    {
                        // On cancellation the list stays partial and no progress is reported.
                        if (token.IsCancellationRequested == true)
                            return;

                        // Copies entry i, replacing only this parameter's value with v.
                        OptimizationParametrValue[] opPatches = optimizationParameters[i].Item2.Select(x => new OptimizationParametrValue()
                        {
                            Key = x.Key,
                            Value = x.Key == param.Key ? v : x.Value
                        }).ToArray();

                        optimizationParameters.Add((Guid.NewGuid().ToString(), opPatches));
                    }
                }
            }
            NotifyProgress();
        }

        /// <summary>
        /// Проверка окончания перебора
        /// </summary>
        /// <param name="token">Токен отмены перебора</param>
        public override bool IsFinished(CancellationToken token)
        {
            // The token is not used; the run is finished once completions reach the number of
            // combinations.
            return parametrsCalculatedInSession >= optimizationParameters.Count;
        }

        /// <summary>
        /// Задание для расчета для одного варианта параметра оптимизации
        /// </summary>
        /// <param name="token">Токен отмены перебора</param>
        public override (string, IEnumerable<OptimizationParametrValue>) GetParamtersForTargetCalucation(CancellationToken token)
        {
            // The post-increment hands out entries in list order, starting at the restored count
            // or at zero.
            return optimizationParameters[parametrsGiven++];
        }

        /// <summary>
        /// Сообщить о завершении расчета по варианту параметра оптимизации
        /// </summary>
        /// <param name="key">Идентификатор расчета</param>
        /// <param name="trgetFunctionValue">Целевая фунция</param>
        public override void SetTargetValue(string key, double trgetFunctionValue)
        {
            // The key and the target value are not stored here; only the counter advances,
            // atomically, so concurrent completions are each counted.
            Interlocked.Increment(ref parametrsCalculatedInSession);
            NotifyProgress();
        }

        /// <summary>
        /// Отправить инфо о прогрессе
        /// </summary>
        private void NotifyProgress()
        {
            // Reports the total number of combinations and the completed count.
            progress?.Report($"{Strings.BruteforceOptimizationAlgorithmProgressGeneral}:{optimizationParameters.Count} {Strings.BruteforceOptimizationAlgorithmProgressCalculated}:{parametrsCalculatedInSession}");
        }
    }
}
