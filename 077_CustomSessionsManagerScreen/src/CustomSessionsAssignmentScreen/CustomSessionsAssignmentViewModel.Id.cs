/*
 * String constants that name the assignment editor's elements and bindings. Most are set through
 * nameof to their own identifier, while a second group are aliases that copy another constant's
 * value, so two names give one text. All are consts, fixed when the code compiles.
 */
namespace CustomSessionsManagerScreen.CustomSessionsAssignmentScreen
{
    public partial class CustomSessionsAssignmentViewModel
    {
        /// <summary>
        /// The assignment editor's element ids and binding names (the other part of the view model, which the folder
        /// lacks). Each gives its own name; the view's names of the lists and picks are the view model's properties.
        /// </summary>
        internal static class Id
        {
            internal const string Connections = nameof(Connections);
            internal const string ConnectionId = nameof(ConnectionId);
            internal const string Exchanges = nameof(Exchanges);
            internal const string Exchange = nameof(Exchange);
            internal const string SymbolAssignmentType = nameof(SymbolAssignmentType);
            internal const string Symbol = nameof(Symbol);
            internal const string Containers = nameof(Containers);
            internal const string Container = nameof(Container);
            internal const string IsEditing = nameof(IsEditing);
            internal const string IsValid = nameof(IsValid);
            /// <summary>
            /// Assign takes the name of AssignCommand, which the nested Id class reaches from its
            /// enclosing view model, so its value is "AssignCommand" rather than "Assign".
            /// </summary>
            internal const string Assign = nameof(AssignCommand);
            internal const string CancelCommand = nameof(CancelCommand);

            /// <summary>
            /// Each alias equals the constant it is set from: Connection is "ConnectionId",
            /// ConnectionList is "Connections" and Editing is "IsEditing". Changing a target's
            /// identifier changes its alias as well.
            /// </summary>
            internal const string Connection = ConnectionId;
            internal const string ConnectionList = Connections;
            internal const string SelectedExchange = Exchange;
            internal const string ExchangeList = Exchanges;
            internal const string SelectedSymbolAssignmentType = SymbolAssignmentType;
            internal const string SelectedSymbol = Symbol;
            internal const string SelectedContainer = Container;
            internal const string ContainerList = Containers;
            internal const string Editing = IsEditing;
            /// <summary>
            /// Enable chains through Assign, so it also holds "AssignCommand".
            /// </summary>
            internal const string Enable = Assign;

            /// <summary>
            /// From here on each constant is again its own name; for example, SymbolFilter holds
            /// "SymbolFilter".
            /// </summary>
            internal const string Items = nameof(Items);
            internal const string SelectedItem = nameof(SelectedItem);
            internal const string Enabled = nameof(Enabled);
            internal const string Command = nameof(Command);
            internal const string LookupEnabled = nameof(LookupEnabled);
            internal const string SymbolFilter = nameof(SymbolFilter);
            internal const string SymbolAssignmentTypeDropDown = nameof(SymbolAssignmentTypeDropDown);
            internal const string OkButton = nameof(OkButton);
            internal const string CancelButton = nameof(CancelButton);
            internal const string Sessions = nameof(Sessions);
            internal const string Dispose = nameof(Dispose);
        }
    }
}
