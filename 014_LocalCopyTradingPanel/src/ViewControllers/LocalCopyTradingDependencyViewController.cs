/*
 * Serves as the binding context for one dependency row: private bindable properties hold the row's
 * state, and the row's view binds its controls to them. OnInitialize builds the view with this
 * controller as its context, and OnPopulate fills Connections with only the connections that are
 * currently connected. The properties cascade: choosing a connection reloads Accounts from that
 * connection sorted by name, and a changed account list resets SelectedAccount to its first entry.
 * BindContext links the active flag, connection (as its id), account, quantity mode and multiplier
 * to keys on this controller's own binding context.
 */
namespace LocalCopyTradingPanel.ViewControllers;

using global::LocalCopyTradingPanel.BusinessLayer;
using global::LocalCopyTradingPanel.Convertors;
using System.Linq;
using System.Windows.Input;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using DataBinding = TradingPlatform.BusinessLayer.DataBinding;

public class LocalCopyTradingDependencyViewController : TemplateViewController
{
    private LocalCopyTradingDependencyView _view;

    private bool _isActive;
    [DataBinding.Bindable("isActive")]
    private bool IsActive
    {
        get
        {
            return _isActive;
        }
        set
        {
            SetValue(ref _isActive, value);
        }
    }

    private ConnectionInfo[] _connections;
    [DataBinding.Bindable("connections")]
    private ConnectionInfo[] Connections
    {
        get
        {
            return _connections;
        }
        set
        {
            SetValue(ref _connections, value);
        }
    }

    private ConnectionInfo _selectedConnection;
    [DataBinding.Bindable("connection")]
    private ConnectionInfo SelectedConnection
    {
        get
        {
            return _selectedConnection;
        }
        set
        {
            // The method returns early when SetValue reports no change, so picking the same
            // connection again neither reloads Accounts nor resets the selected account. A null
            // connection, or missing business objects or accounts, gives null Accounts.
            if (!SetValue(ref _selectedConnection, value))
                return;

            // initialize accounts
            Accounts = Core.Instance.Connections[SelectedConnection?.ConnectionId]?.BusinessObjects?.Accounts?
                 .OrderBy(e => e.Name)
                 .ToArray();
        }
    }

    private Account[] _accounts;
    [DataBinding.Bindable("accounts")]
    private Account[] Accounts
    {
        get
        {
            return _accounts;
        }
        set
        {
            // The same early return applies here. A null or empty list makes FirstOrDefault give
            // null, which clears the selection.
            if (!SetValue(ref _accounts, value))
                return;

            // reset selected account
            SelectedAccount = Accounts?.FirstOrDefault();
        }
    }

    private Account _selectedAccount;
    [DataBinding.Bindable("account")]
    private Account SelectedAccount
    {
        get
        {
            return _selectedAccount;
        }
        set
        {
            SetValue(ref _selectedAccount, value);
        }
    }

    private LocalCopyTradingQuantityMode _selectedQuantityMode;
    [DataBinding.Bindable("quantityMode")]
    private LocalCopyTradingQuantityMode SelectedQuantityMode
    {
        get
        {
            return _selectedQuantityMode;
        }
        set
        {
            SetValue(ref _selectedQuantityMode, value);
        }
    }

    private double _selectedMultiplier;
    [DataBinding.Bindable("multiplier")]
    private double SelectedMultiplier
    {
        get
        {
            return _selectedMultiplier;
        }
        set
        {
            SetValue(ref _selectedMultiplier, value);
        }
    }

    private ICommand _deleteCommand;
    [DataBinding.Bindable("deleteCommand")]
    private ICommand DeleteCommand
    {
        get
        {
            return _deleteCommand;
        }
        set
        {
            SetValue(ref _deleteCommand, value);
        }
    }

    public LocalCopyTradingDependencyViewController(IHtmlBindable bindedObject) : base(bindedObject, Constants.TemplateLocalCopyTradingDependencyViewPath, Components.LocalCopyTradingDependencyView)
    {

    }

    protected override void OnInitialize()
    {
        base.OnInitialize();

        // The view is built with this controller as its context, so its key bindings resolve to
        // the private bindable properties above.
        _view = new LocalCopyTradingDependencyView(BindedObject, ElementId)
        {
            BindingContext = this
        };
    }

    protected override void BindContext()
    {
        base.BindContext();

        Bind(Keys.IsActive)
            .ApplyValue();
        // The selected connection is exposed under the connection-id key, converted to its id, and
        // not as the whole ConnectionInfo.
        Bind(Keys.SelectedConnection, Keys.ConnectionId)
            .WithConvertor(new ConnectionInfoToIdConverter())
            .ApplyValue();
        Bind(Keys.SelectedAccount)
            .ApplyValue();
        Bind(Keys.SelectedQuantityMode)
            .ApplyValue();
        Bind(Keys.SelectedMultiplier)
            .ApplyValue();
    }

    protected override void OnPopulate()
    {
        base.OnPopulate();

        // Connections in any state other than Connected are dropped, and the list is captured each
        // time the row is populated.
        Connections = Core.Instance.Connections.ConnectionsInfo.Where(e => e.ConnectionState is ConnectionState.Connected).ToArray();
    }

    /// <summary>
    /// The view is null until OnInitialize runs, which is why it is disposed with a null check. The
    /// row's HTML element is then removed by its id.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        _view?.Dispose();

        BindedObject.UpdateHtml(ElementId, HtmlAction.Remove, string.Empty);
    }
}
