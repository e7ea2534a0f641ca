namespace LocalCopyTradingPanel.Misc;

internal partial class LocalCopyTradingTableItem
{
    /// <summary>The start/stop cell's and the status cell's texts (localization keys, and the stop glyph before the stop
    /// text): each gives its own name.</summary>
    private const string _stop = nameof(_stop);
    private const string _stopButtonValue = nameof(_stopButtonValue);
    private const string _startButtonValue = nameof(_startButtonValue);
    private const string _statusActive = nameof(_statusActive);
    private const string _statusInActive = nameof(_statusInActive);
}
