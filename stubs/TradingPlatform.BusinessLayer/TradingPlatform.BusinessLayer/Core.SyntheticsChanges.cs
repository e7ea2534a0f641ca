// Stand-in for the trading platform's API: adding and removing the user's synthetic symbols, and their change events.
using System;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public event Action<Synthetic> SyntheticAdded;
        public event Action<Synthetic> SyntheticRemoved;
        public event Action<Synthetic> SyntheticUpdated;

        public void AddSynthetic(Synthetic synthetic)
        {
            lock (this.Synthetics)
            {
                if (this.Synthetics.Contains(synthetic))
                    return;
                this.Synthetics.Add(synthetic);
            }
            this.SyntheticAdded?.Invoke(synthetic);
        }

        public void RemoveSynthetic(Synthetic synthetic)
        {
            lock (this.Synthetics)
            {
                if (!this.Synthetics.Remove(synthetic))
                    return;
            }
            this.SyntheticRemoved?.Invoke(synthetic);
        }

        internal void OnSyntheticUpdated(Synthetic synthetic)
        {
            if (this.Synthetics.Contains(synthetic))
                this.SyntheticUpdated?.Invoke(synthetic);
        }
    }
}
