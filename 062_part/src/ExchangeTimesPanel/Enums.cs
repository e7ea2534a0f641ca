/*
 * Declares an interface for asking whether something is enabled and four small enums; TimeFormat's
 * two values equal their hour counts, 12 and 24.
 */
namespace ExchangeTimesPanel
{
    internal interface IEnabledSource
    {
        bool IsEnabled();
    } // interface

    internal enum PanelLayout
    {
        Compact = 0,

        Normal = 1,

        Expanded = 2,
    } // enum

    internal enum TimeFormat
    {
        Hours12 = 12,

        Hours24 = 24,
    } // enum

    internal enum SortOrder
    {
        Ascending = 0,

        Descending = 1,
    } // enum

    internal enum PanelMode
    {
        Default = 0,
    } // enum
} // namespace
