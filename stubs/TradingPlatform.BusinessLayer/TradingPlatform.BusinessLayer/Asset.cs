// Stand-in for the trading platform's API: a currency or other asset of a connection; assets compare by name.
using System;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public partial class Asset : IComparable<Asset>, IMessageBuilder<MessageAsset>
    {
        internal Asset(MessageAsset message)
        {
            this.Id = message.Id;
            this.Name = message.Name;
            this.MinimumChange = message.MinimumChange;
        }

        public string Id { get; }
        public string Name { get; }
        public double MinimumChange { get; }

        /// <summary>
        /// Decimal places of the minimum change.
        /// </summary>
        public int Precision => this.MinimumChange > 0 ? Math.Max(0, (int)Math.Ceiling(-Math.Log10(this.MinimumChange) - 1e-9)) : 2;

        public int CompareTo(Asset other) => string.CompareOrdinal(this.Name, other?.Name) switch { < 0 => -1, > 0 => 1, _ => 0 };

        public MessageAsset BuildMessage() => new MessageAsset { Id = this.Id, Name = this.Name, MinimumChange = this.MinimumChange };

        public override string ToString() => this.Name;
    }
}
