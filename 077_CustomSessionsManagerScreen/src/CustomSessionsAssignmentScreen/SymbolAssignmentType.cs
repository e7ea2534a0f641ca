/*
 * Lists two symbol assignment choices, All or Specific, each with Description text.
 */
using System.ComponentModel;

namespace CustomSessionsManagerScreen.CustomSessionsAssignmentScreen;

public enum SymbolAssignmentType
{
    [Description("All")]
    All,

    [Description("Specific")]
    Specific
}
