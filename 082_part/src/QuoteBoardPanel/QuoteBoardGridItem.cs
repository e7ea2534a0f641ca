using TradingPlatform.BusinessLayer;

namespace QuoteBoardPanel
{
    /// <summary>
    /// 쿼트 보드 목록에서 각각의 항목을 표현하는 클래스
    /// </summary>
    internal sealed class QuoteBoardGridItem
    {
        /// <summary>
        /// 전략별로 고유 정보
        /// </summary>
        private QuoteBoardStrategyInfo info;

        /// <summary>
        /// 정상 쿼트 시 값
        /// </summary>
        private double value;

        /// <summary>
        /// 포매팅된 쿼트 시 값
        /// </summary>
        private string formatedValue;

        /// <summary>
        /// 전략별로 고유 정보
        /// </summary>
        public QuoteBoardStrategyInfo Info
        {
            get { return info; }
            set { info = value; }
        }

        /// <summary>
        /// 정상 쿼트 시 값
        /// </summary>
        public double Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// 포매팅된 쿼트 시 값
        /// </summary>
        public string FormatedValue
        {
            get { return formatedValue; }
            set { formatedValue = value; }
        }

        public QuoteBoardGridItem()
        {
            // NaN means no quote value has arrived yet. A real value of zero stays
            // distinguishable, so an empty cell is not shown as 0 before the first update.
            Value = double.NaN;
        }
    }
}
