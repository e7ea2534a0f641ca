/*
 * Mutable pair of integer positions. Start and End are stored as given, with no check on order or
 * range, so a range such as (5, 2) is kept as is.
 */
using System.Text.Json.Serialization;
using TradingPlatform.BusinessLayer;
namespace TextModel
{
    internal struct TextRange
    {
        private int startValue;
        private int endValue;
        public int Start
        {
            readonly get { return startValue; }
            set { startValue = value; }
        }
        public int End
        {
            readonly get { return endValue; }
            set { endValue = value; }
        }
        public TextRange(int start, int end)
        {
            Start = start; End = end;
        }
    }
}
