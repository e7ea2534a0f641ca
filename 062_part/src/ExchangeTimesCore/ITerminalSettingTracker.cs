namespace ExchangeTimesCore
{
    /// <summary>A tracker of a terminal setting: HasChanged() tells, once per change, that the setting changed since the last check.</summary>
    internal interface ITerminalSettingTracker
    {
        bool HasChanged();
    }
}
