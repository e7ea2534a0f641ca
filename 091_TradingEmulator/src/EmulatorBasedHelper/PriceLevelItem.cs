using ProtoBuf;

namespace EmulatorBasedHelper
{
    /// <summary>
    /// One price level of an emulated order book side.
    /// </summary>
    [ProtoContract]
    public sealed class PriceLevelItem
    {
        [ProtoMember(1)]
        public string Id { get; set; }

        [ProtoMember(2)]
        public double Price { get; set; }

        [ProtoMember(3)]
        public double Size { get; set; }
    }
}
