/*
 * Value that ExchangeViewer.GetCurrentTime returns: the hours and minutes of the given time plus
 * its computed position percent.
 */
namespace ExchangeTimesCore
{
    /// <summary>
    /// Current time description
    /// </summary>
    internal struct CurrentTimeInfo
    {
        public int CurrentHours { readonly get; set; }
        public int CurrentMinutes { readonly get; set; }
        public double PositionPercent { readonly get; set; }
    }
}
