/*
 * Holds the editable state of one custom sessions assignment and keeps it consistent as fields
 * change. Setters cascade: a new connection reloads its exchanges and may clear the exchange, a
 * cleared exchange resets the symbol type to All, and the All type clears the symbol. Populate
 * fills every field from an existing assignment with validation suspended, then computes validity
 * once; after that, every other property change recomputes IsValid. CreateModel turns the current
 * fields back into an assignment and relies on Populate having stored one first.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Commands;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using BindableAttribute = TradingPlatform.BusinessLayer.DataBinding.BindableAttribute;

namespace CustomSessionsManagerScreen.CustomSessionsAssignmentScreen
{
    public partial class CustomSessionsAssignmentViewModel : BindableEntity
    {
        private string[] _connections;
        private string _connectionId;
        private Exchange[] _exchanges;
        private Exchange _exchange;
        private SymbolAssignmentType _symbolAssignmentType;
        private Symbol _symbol;
        private CustomSessionsContainer[] _containers;
        private CustomSessionsContainer _container;
        private bool _isEditing;
        private bool _isValid;
        private CustomSessionsAssignment _assignment;
        private ICommand _assignCommand;
        private ICommand _cancelCommand;
        private bool _isPopulated;

        [Bindable("connections")]
        private string[] Connections
        {
            get => _connections;
            set => SetValue(ref _connections, value, id: Id.Connections);
        }

        [Bindable("connection")]
        public string ConnectionId
        {
            get => _connectionId;
            set
            {
                // SetValue reports whether the value changed; an unchanged id skips the whole
                // cascade below.
                if (!SetValue(ref _connectionId, value, id: Id.ConnectionId))
                    return;

                // Choosing the All entry forces the All symbol type, which in turn clears any
                // chosen symbol.
                if (ConnectionId == CustomSessionsAssignmentView.ALL)
                    SymbolAssignmentType = SymbolAssignmentType.All;

                // Exchanges come from the selected connection's business objects, with an empty
                // array when the connection or its objects are missing.
                Exchanges = Core.Instance.Connections[ConnectionId]?.BusinessObjects?.Exchanges ?? Array.Empty<Exchange>();

                // A previous exchange survives only if the new connection still offers it;
                // switching from a connection to one lacking that exchange clears it, which resets
                // the type to All and clears the symbol.
                if (Exchanges.Contains(Exchange))
                    return;

                Exchange = null;
            }
        }

        [Bindable("exchanges")]
        private Exchange[] Exchanges
        {
            get => _exchanges;
            set => SetValue(ref _exchanges, value, id: Id.Exchanges);
        }

        [Bindable("exchange")]
        public Exchange Exchange
        {
            get => _exchange;
            set
            {
                if (!SetValue(ref _exchange, value, id: Id.Exchange))
                    return;

                // With no exchange, no specific symbol is kept.
                if (Exchange == null)
                    SymbolAssignmentType = SymbolAssignmentType.All;
            }
        }

        [Bindable("symbolAssignmentType")]
        private SymbolAssignmentType SymbolAssignmentType
        {
            get => _symbolAssignmentType;
            set
            {
                if (!SetValue(ref _symbolAssignmentType, value, id: Id.SymbolAssignmentType))
                    return;

                if (SymbolAssignmentType == SymbolAssignmentType.All)
                    Symbol = null;
            }
        }

        [Bindable("symbol")]
        private Symbol Symbol
        {
            get => _symbol;
            set => SetValue(ref _symbol, value, id: Id.Symbol);
        }

        [Bindable("containers")]
        private CustomSessionsContainer[] Containers
        {
            get => _containers;
            set => SetValue(ref _containers, value, id: Id.Containers);
        }

        [Bindable("container")]
        private CustomSessionsContainer Container
        {
            get => _container;
            set => SetValue(ref _container, value, id: Id.Container);
        }

        [Bindable("isEditing")]
        public bool IsEditing
        {
            get => _isEditing;
            set => SetValue(ref _isEditing, value, id: Id.IsEditing);
        }

        /// <summary>
        /// Drives the Ok button; recomputed by HandlePropertyChange except while Populate runs.
        /// </summary>
        [Bindable("isValid")]
        private bool IsValid
        {
            get => _isValid;
            set => SetValue(ref _isValid, value, id: Id.IsValid);
        }

        [Bindable("command")]
        private ICommand AssignCommand
        {
            get => _assignCommand;
            set => SetValue(ref _assignCommand, value, id: Id.Assign);
        }

        [Bindable("cancelCommand")]
        private ICommand CancelCommand
        {
            get => _cancelCommand;
            set => SetValue(ref _cancelCommand, value, id: Id.CancelCommand);
        }

        /// <summary>
        /// List properties start as empty arrays rather than null, and the initial validity is
        /// false because no container is chosen yet.
        /// </summary>
        public CustomSessionsAssignmentViewModel(Action<object> onSave, Action<object> onCancel)
        {
            AssignCommand = new BindingCommand(onSave);
            CancelCommand = new BindingCommand(onCancel);
            Connections = Array.Empty<string>();
            Exchanges = Array.Empty<Exchange>();
            Containers = Array.Empty<CustomSessionsContainer>();
            PropertyChanged += HandlePropertyChange;
            IsValid = ValidateFields();
        }

        public void Populate(CustomSessionsAssignment assignment)
        {
            try
            {
                // Stops HandlePropertyChange from validating after each intermediate assignment
                // below.
                _isPopulated = true;
                _assignment = assignment;
                Connections = Core.Instance.Connections.All.Select(e => e.Id).ToArray();
                // Order matters: this setter may clear Exchange, and a null Exchange resets the
                // type and symbol, so Exchange and Symbol are applied afterwards and the type is
                // derived from Symbol last.
                ConnectionId = assignment.Connection?.Id;
                Exchange = assignment.Exchange;
                Symbol = assignment.Symbol;
                SymbolAssignmentType = Symbol == null ? SymbolAssignmentType.All : SymbolAssignmentType.Specific;
                Containers = Core.Instance.CustomSessions.ToArray();
                // An assignment without a container defaults to the first known container, or null
                // if there are none.
                Container = assignment.SessionsContainer ?? Containers.FirstOrDefault();
            }
            finally
            {
                // Runs even if population throws, so validation resumes and IsValid reflects
                // whatever fields were set.
                _isPopulated = false;
                IsValid = ValidateFields();
            }
        }

        private void HandlePropertyChange(object sender, PropertyChangedEventArgs e)
        {
            // Skipping IsValid's own change keeps the update from re-running validation on itself.
            if (_isPopulated || e.PropertyName == Id.IsValid)
                return;

            IsValid = ValidateFields();
        }

        /// <summary>
        /// Valid means a container is chosen and, for the Specific type, a symbol too; connection
        /// and exchange may stay empty.
        /// </summary>
        private bool ValidateFields()
        {
            if (Container == null)
                return false;

            if (SymbolAssignmentType == SymbolAssignmentType.Specific && Symbol == null)
                return false;

            return true;
        }

        public CustomSessionsAssignment CreateModel()
        {
            // The All connection text is stored as a null connection id, and a missing container,
            // exchange or symbol becomes a null id; IsActive is copied from the assignment given
            // to Populate, so Populate must have run first.
            return new CustomSessionsAssignment(Container?.Id, ConnectionId == CustomSessionsAssignmentView.ALL ? null : ConnectionId, Exchange?.Id, Symbol?.Id)
            {
                IsActive = _assignment.IsActive
            };
        }
    }
}
