/*
 * Holds the outcome of one pattern scan for an instrument and period: when the breakout was found,
 * its age, length, control points and probability percent. The static Empty instance is a zeroed
 * result with no instrument, ActionType.None and a default DateTime, which table rows show as
 * blank date and age cells.
 */
using System;
using TradingPlatform.BusinessLayer;

namespace PriceActionPlugin.Patterns
{
    public class PatternResult
    {
        public Symbol Instrument { get; set; }
        public Period period { get; set; }
        public DateTime DateTime { get; set; }
        public int ControlPoints { get; set; }
        public ActionType ActionType { get; set; }
        public int PatternLength { get; set; }
        public int Age { get; set; }
        public int Probability { get; set; }
        public PatternType PatternType { get; set; }

        /// <summary>
        /// Built once in the static constructor and shared by every caller, so changing its
        /// properties changes it for all of them.
        /// </summary>
        public static PatternResult Empty;

        static PatternResult()
        {
            Empty = new PatternResult
            {
                ActionType = ActionType.None,
                Age = 0,
                ControlPoints = 0,
                DateTime = new DateTime(),
                Instrument = null,
                PatternLength = 0,
                PatternType = PatternType.PricePivotZone,
                period = new Period(),
                Probability = 0
            };
        }
    }
}
