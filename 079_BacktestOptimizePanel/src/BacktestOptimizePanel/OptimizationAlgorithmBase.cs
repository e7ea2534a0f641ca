/*
 * Contract shared by the search strategies. Implementations expect Initialize first. Each
 * parameter set is requested together with a key, and that key's score is reported back through
 * SetTargetValue. IsFinished says when to stop. By default the Settings getter returns an empty
 * list and the setter throws, so a strategy that restores saved state overrides both.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Threading;
using TradingPlatform.BusinessLayer;

namespace BacktestOptimizePanel
{
    public abstract class OptimizationAlgorithmBase : IDisposable, ICustomizable
    {
        public abstract void Initialize(OptimizationAlgorithmMetadata algorithmMetadata, IEnumerable<OptimizationValueItem> optimizationValues, CancellationToken token, IProgress<string> progress);

        public abstract bool IsFinished(CancellationToken token);

        public abstract (string Key, IEnumerable<OptimizationParametrValue> ParameterSet) GetParamtersForTargetCalucation(CancellationToken token);

        public abstract void SetTargetValue(string key, double trgetFunctionValue);

        public virtual IList<SettingItem> Settings
        {
            get { return new List<SettingItem>(); }
            set => throw new NotImplementedException(Strings.SettingsNotSupported());
        }

        public virtual void Dispose()
        {

        }
    }
}
