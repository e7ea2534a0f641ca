/*
 * Wraps one news feed of a connection: it keeps the feed's settings list, a live news subscription
 * and on-demand history loads, and reports results to listeners through its events. The live
 * subscription follows Allowed, Enabled and Settings, whose setters unsubscribe and resubscribe
 * with the current _feedSettings, so a subscription is made and dropped with the same parameters.
 * LoadNews runs a load on a background task, cancelling the one before it, and hands the articles
 * to NewsAdded with that load's token. Live updates reach the same event with no token. Status
 * changes go out through StatusUpdate and other changes through FeedUpdate.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace NewsPanel;

internal sealed partial class NewsFeed : ICustomizable, IDisposable
{
    /// <summary>
    /// Starts true, so the constructor's Subscribe runs with the feed both allowed and enabled.
    /// </summary>
    private bool _allowed = true;
    public bool Allowed
    {
        get => _allowed;

        set
        {
            if (_allowed == value)
                return;

            _allowed = value;

            // When the feed becomes allowed again, a fresh settings list is read from the
            // connection and the saved values are written back onto it through the Settings
            // setter.
            if (_allowed)
            {
                // Read before _feedSettings is replaced, since the getter copies the current
                // items; the copy also carries the Enabled flag.
                var oldSettings = Settings;
                var connection = Core.Instance.Connections[_connectionId];
                _feedSettings = connection.NewsFeedSettings.ToList();
                Settings = oldSettings;
            }

            // A live subscription exists only while the feed is both allowed and enabled: writing the
            // settings back above makes it for an enabled feed, and Allowed turning off drops it.
            if (!Allowed)
                Unsubscribe();

            _feedUpdate?.Invoke(this);
        }
    }
    private bool _enabled = true;
    public bool Enabled
    {
        get => _enabled;
        set
        {
            if (_enabled == value)
                return;

            _enabled = value;

            // Example: with Allowed true, setting Enabled to false unsubscribes, then
            // UpdateRequired fires, then FeedUpdate.
            if (Allowed && Enabled)
                Subscribe();
            else
                Unsubscribe();

            _updateRequired?.Invoke();
            _feedUpdate?.Invoke(this);
        }
    }

    private FeedLoadingStaus _status = FeedLoadingStaus.None;
    public FeedLoadingStaus Status
    {
        get => _status;
        // Raises StatusUpdate on every assignment, even an unchanged value, so listeners may see
        // Loading or None repeated.
        private set
        {
            _status = value;
            _statusUpdate?.Invoke(_status);
        }
    }

    private string _message = string.Empty;
    public string Message
    {
        get => _message;
        // Unlike Status, no event is raised here; the text is set only when a load fails.
        private set
        {
            _message = value;
        }
    }

    public readonly string _connectionId;
    public readonly string _id;

    public List<SettingItem> _feedSettings;

    private Action _updateRequired;
    private Action<NewsFeed> _feedUpdate;
    private Action<FeedLoadingStaus> _statusUpdate;
    private Action<IEnumerable<TradingPlatform.BusinessLayer.NewsArticle>, CancellationToken> _newsAdded;
    private Action<string> _fetching;

    private CancellationTokenSource _cts;

    public IList<SettingItem> Settings
    {
        get
        {
            // Built fresh on each read: a hidden Enabled item first, then a copy of each feed
            // setting, so editing the result leaves _feedSettings unchanged.
            var settings = new List<SettingItem>();
            settings.Add(new SettingItemBoolean(Strings.Enabled, Enabled) { VisibilityMode = VisibilityMode.Hidden });
            var controllerSettings = settings;

            if (_feedSettings != null)
                foreach (var item in _feedSettings)
                    controllerSettings.Add(item.GetCopy());

            return controllerSettings;
        }
        set
        {
            if (value == null) throw new ArgumentNullException(Strings.InvalidValueMessage);

            // Unsubscribe runs with the old values so it matches the subscription made with them;
            // Subscribe then runs with the new ones, while the feed is allowed and enabled.
            Unsubscribe();

            foreach (var item in value)
            {
                try
                {
                    // The Enabled item sets the field directly, bypassing the Enabled setter, so
                    // subscribing and events happen once below instead of once per item. Other
                    // items are matched by name to the feed settings.
                    if (item.Name == Strings.Enabled)
                        _enabled = (bool)item.Value;
                    else
                        _feedSettings?.UpdateItemValue(item.Name, item.Value);

                }
                catch (Exception e)
                {
                    // A failed item is logged and skipped, so the remaining items are still
                    // applied.
                    Core.Instance.Loggers.Log(e);
                }
            }

            // Example: a list of Enabled=false and X=5 unsubscribes, stores false and 5, skips
            // Subscribe and raises FeedUpdate.
            if (Allowed && Enabled)
                Subscribe();

            _feedUpdate?.Invoke(this);
        }
    }

    public event Action UpdateRequired
    {
        add => _updateRequired += value;
        remove => _updateRequired -= value;
    }

    internal event Action<NewsFeed> FeedUpdate
    {
        add => _feedUpdate += value;
        remove => _feedUpdate -= value;
    }

    public event Action<FeedLoadingStaus> StatusUpdate
    {
        add => _statusUpdate += value;
        remove => _statusUpdate -= value;
    }

    internal event Action<IEnumerable<TradingPlatform.BusinessLayer.NewsArticle>, CancellationToken> NewsAdded
    {
        add => _newsAdded += value;
        remove => _newsAdded -= value;
    }

    internal event Action<string> Fetching
    {
        add => _fetching += value;
        remove => _fetching -= value;
    }

    public NewsFeed(string connectionId, string feedId)
    {
        _connectionId = connectionId;
        _id = feedId;

        var connection = Core.Instance.Connections[_connectionId];
        // A new list built from the connection's settings; each item's changing behavior is set to
        // Standard before the first subscription uses them.
        _feedSettings = connection.NewsFeedSettings.ToList();

        foreach (var setting in _feedSettings)
        {
            setting.ValueChangingBehavior = SettingItemValueChangingBehavior.Standard;
        }

        // Subscribes at once because both flags start true.
        Subscribe();
    }

    private void Subscribe()
    {
        try
        {
            var connection = Core.Instance.Connections[_connectionId];

            var parameters = new SubscribeNewsRequestParameters
            {
                AdditionalParameters = _feedSettings
            };
            // Unsubscribe passes the same handler and the same settings list, so the two calls
            // form a pair.
            connection.SubscribeNewsUpdates(parameters, OnNewsUpdate);
        }
        catch (Exception e)
        {
            // Failures are logged, not thrown, so setters and the constructor carry on.
            Core.Instance.Loggers.Log(e);
        }
    }

    private void Unsubscribe()
    {
        try
        {
            var connection = Core.Instance.Connections[_connectionId];

            var parameters = new SubscribeNewsRequestParameters
            {
                AdditionalParameters = _feedSettings
            };
            connection.UnsubscribeNewsUpdates(parameters, OnNewsUpdate);
        }
        catch (Exception e)
        {
            Core.Instance.Loggers.Log(e);
        }
    }

    private void OnNewsUpdate(TradingPlatform.BusinessLayer.NewsArticle news)
    {
        // A live article is sent as a one-item batch with CancellationToken.None, since it belongs
        // to no load.
        _newsAdded?.Invoke(new[] { news }, CancellationToken.None);
    }

    public void LoadNews(DateTimeRange range)
    {
        // Cancelling the earlier token tells a load still running to stop. Its results carry that
        // token, so handlers can tell they are stale.
        _cts?.Cancel();
        _cts = new CancellationTokenSource();
        var ct = _cts.Token;

        // Runs Load on the task pool; if ct is already cancelled the task does not start.
        Task.Factory.StartNew(Load, ct);

        void Load()
        {
            try
            {
                // Fetching is raised first, even when the checks below then return without
                // loading.
                _fetching?.Invoke(_connectionId);

                if (!Allowed)
                    return;
                if (!Enabled)
                    return;
                // Checked only once, before starting. Later cancellation reaches GetNews through
                // the token in its parameters.
                if (ct.IsCancellationRequested) return;
                Status = FeedLoadingStaus.Loading;

                var connection = Core.Instance.Connections[_connectionId];

                var parameters = new GetNewsRequestParameters()
                {
                    AdditionalParameters = _feedSettings,
                    CancellationToken = ct,
                    From = range.From,
                    To = range.To
                };

                var news = connection.GetNews(parameters);

                // The batch goes out with ct, so a handler can drop it if a newer LoadNews has
                // cancelled this one.
                _newsAdded?.Invoke(news, ct);
                Status = FeedLoadingStaus.None;
            }
            catch (Exception e)
            {
                // Any exception from the steps above ends up here: the message is kept, Status
                // becomes Error, and ErrorOccurred and the log receive it.
                Message = e.Message;
                Status = FeedLoadingStaus.Error;
                ErrorOccurred?.Invoke(e.Message);

                Core.Instance.Loggers.Log(e);
            }
        }
    }

    public void Dispose()
    {
        // Drops the live subscription and cancels any load in progress.
        Unsubscribe();
        _cts?.Cancel();
    }
}
