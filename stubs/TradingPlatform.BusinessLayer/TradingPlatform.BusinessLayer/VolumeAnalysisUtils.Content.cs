// Stand-in for the trading platform's API: a field's group by its type, its short name, and a value as its cell shows it
// (formatted as its field is).
namespace TradingPlatform.BusinessLayer
{
    public static partial class VolumeAnalysisUtils
    {
        public static VolumeAnalysisResultItemFieldTypeGroup GetGroupByFieldtype(VolumeAnalysisField field) => GetGroup(field);

        public static string GetShortLocalized(VolumeAnalysisField field, SymbolVolumeType volumeType) => GetLocalized(field, volumeType);

        public static string GetContentByValueType(double value, VolumeAnalysisField field, Symbol symbol, object formattedValueProvider) =>
            FormatValue(value, field, symbol, formattedValueProvider);
    }
}
