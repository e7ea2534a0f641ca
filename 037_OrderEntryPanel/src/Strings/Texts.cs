namespace OrderEntryPanel;

/// <summary>
/// Texts and names of the order entry's plug-ins (own names).
/// </summary>
internal static partial class Texts
{
	internal const string SymphonyConvertPositionScreenTitle = nameof(SymphonyConvertPositionScreenTitle);
	internal const string SymphonyConvertQuestionScreenTitle = nameof(SymphonyConvertQuestionScreenTitle);
	internal const string ConvertQuestion_Title = nameof(ConvertQuestion_Title);
	internal const string ConvertQuestion_Titles = nameof(ConvertQuestion_Titles);
}
