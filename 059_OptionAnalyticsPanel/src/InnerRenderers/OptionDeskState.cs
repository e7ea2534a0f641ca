/*
 * Lists the display states of an option desk, from normal to empty.
 */
namespace OptionAnalyticsPanel.InnerRenderers
{
    public enum OptionDeskState
    {
        Normal,
        Loading,
        NoData,
        NoSelectedData
    }
}
