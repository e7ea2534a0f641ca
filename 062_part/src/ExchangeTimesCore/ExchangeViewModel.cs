/*
 * Display data that ExchangeViewer.CreateViewModel builds for one exchange; an update replaces the
 * whole instance instead of editing it.
 */
namespace ExchangeTimesCore
{
    /// <summary>
    /// Description of historical exchange (working hours) for day
    /// </summary>
    internal class ExchangeViewModel
    {
        public string GroupName { get; set; }
        public string Name { get; set; }
        public string FromTime { get; set; }
        public string ToTime { get; set; }
        /// <summary>
        /// Both positions are whole minutes multiplied by ExchangeViewer.PercentPerMinute, with the
        /// begin counted from 00:30.
        /// </summary>
        public double BeginTimePosition { get; set; }
        public double WorkingTimeWidth { get; set; }
        public bool IsClosed { get; set; }
        public string WorkingTime { get; set; }
    }
}
