namespace LocalCopyTradingPanel.Misc;

public partial class LocalCopyTradingLogTableItem
{
    /// <summary>The localization key of the text shown in the order parameters cell of an entry about an order: its own name.</summary>
    private const string _orderParametersValue = nameof(_orderParametersValue);
}
