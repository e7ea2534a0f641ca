/*
 * Holds camelCase string constants for view-model property and command names, where each value is
 * the constant's own name with its first letter lowered.
 */
namespace CustomSessionsManagerScreen.ViewModels;

internal static class ViewModelPropertyNames
{
	public const string AssignCommand = "assignCommand";
	public const string CreateTemplatesCommand = "createTemplatesCommand";
	public const string EditTemplateCommand = "editTemplateCommand";
	public const string SetActiveCommand = "setActiveCommand";
	public const string CloneCommand = "cloneCommand";
	public const string IsEditing = "isEditing";
	public const string AddSessionCommand = "addSessionCommand";
	public const string DeleteSessionCommand = "deleteSessionCommand";
	public const string SymbolAssignmentType = "symbolAssignmentType";
	public const string IsAssigningAllowed = "isAssigningAllowed";

	/// <summary>
	/// Sessions and Holidays each pair a collection name with a matching error name.
	/// </summary>
	public const string Sessions = "sessions";
	public const string Holidays = "holidays";
	public const string SessionsError = "sessionsError";
	public const string HolidaysError = "holidaysError";

	/// <summary>
	/// The holiday add and delete commands mirror the session commands above.
	/// </summary>
	public const string AddHolidayCommand = "addHolidayCommand";
	public const string DeleteHolidayCommand = "deleteHolidayCommand";
}
