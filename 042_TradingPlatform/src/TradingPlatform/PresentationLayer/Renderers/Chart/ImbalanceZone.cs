using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// A price band with a time span; a right time of the maximum value means the zone is still
    /// extending to the right.
    /// </summary>
    internal class ImbalanceZone
    {
        private ImbalanceType type;
        public ImbalanceType Type { get => type; set => type = value; }

        private bool isFinished;
        public bool IsFinished { get => isFinished; set => isFinished = value; }

        private long leftTime;
        public long LeftTime { get => leftTime; set => leftTime = value; }

        private long rightTime;
        /// <summary>
        /// Held at the maximum until a bar overlaps the zone, then pinned to that bar's left time.
        /// </summary>
        public long RightTime { get => rightTime; set => rightTime = value; }

        private double topPrice;
        public double TopPrice { get => topPrice; set => topPrice = value; }

        private double bottomPrice;
        public double BottomPrice { get => bottomPrice; set => bottomPrice = value; }

        private int imbalanceColoringIndex;
        public int ImbalanceColoringIndex { get => imbalanceColoringIndex; internal set => imbalanceColoringIndex = value; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImbalanceZone"/> class with default values.
        /// </summary>
        public ImbalanceZone()
        {
            // The minimum and maximum values act as unset bounds until a zone is given real times.
            LeftTime = long.MinValue;
            RightTime = long.MaxValue;
            IsFinished = false;
        }
    }
}
