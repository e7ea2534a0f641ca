namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// What a price level's label shows: its label, the user's custom label and the level's value.
    /// </summary>
    public enum LabelDataFormat
    {
        Label,
        LabelAndValue,
        CustomLabel,
        CustomLabelAndValue,
        LabelAndCustomLabel,
        LabelAndCustomLabelAndValue
    }
}
