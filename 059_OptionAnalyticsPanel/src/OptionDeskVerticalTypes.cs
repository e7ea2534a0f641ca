/*
 * Enums for the vertical desk table: how it is laid out, and how strikes are classed against the
 * ATM.
 */
namespace OptionAnalyticsPanel
{
    public enum OptionDeskVerticalTableDisplayMode
    {
        Standard,
        Mirror,
        MirrorExcept
    }

    public enum OptionDeskVerticalItemType
    {
        None,
        CallStrikeLessATM,
        PutStrikeMoreATM
    }
}
