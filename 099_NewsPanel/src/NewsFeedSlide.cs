/*
 * Builds the slide that lists the allowed feeds. It holds one NewsFeedViewController per feed from
 * the NewsFeedsManager, placed in the feed container, plus a button that opens the configuration
 * plugin. The list is rebuilt from scratch on each Populate, and the manager's SettingsChanged
 * event calls Populate, so feed changes show at once. A click on a feed's button is passed on
 * through SelectFeed with the string that controller gives.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace NewsPanel;

/// <summary>
/// Slide for managing feeds
/// </summary>
internal sealed class NewsFeedSlide : ViewController
{
    private const string CheckBoxListId = "checkbox_list";
    protected override string MainElementId => ElementId;
    private readonly List<NewsFeedViewController> _feedControllers;
    private readonly NewsFeedsManager _feedManager;
    private Action<string> _selectFeed;

    public event Action<string> SelectFeed
    {
        add => _selectFeed += value;
        remove => _selectFeed -= value;
    }

    private ButtonViewController _configButton;

    public NewsFeedSlide(IHtmlBindable binding, NewsFeedsManager feedManager) : base(binding, Strings.FeedSettingsSlideId)
    {
        _feedManager = feedManager;
        _feedControllers = new List<NewsFeedViewController>();
    }

    protected override void OnInitialize()
    {
        base.OnInitialize();

        // Hooked here and unhooked in Dispose; each settings change rebuilds the whole list.
        _feedManager.SettingsChanged += UpdateList;

        _configButton = new ButtonViewController(BindedObject, Strings.ConfigAddFeedId);
        _configButton.Initialize();
        _configButton.Click += ConfigAddClicked;
    }

    protected override void OnPopulate()
    {
        base.OnPopulate();

        _configButton.Populate();

        // Old controllers are disposed and the container emptied first, or repeated populates
        // would add duplicate rows.
        InternalClean();

        // With no allowed feeds, the empty-list message is shown by removing the hidden class;
        // otherwise it is hidden.
        if (_feedManager.AllAllowedFeeds.Any())
        {
            BindedObject.UpdateHtml(Strings.EmptyFeedListId, HtmlAction.AddClass, Strings.HiddenClass);

            foreach (var feed in _feedManager.AllAllowedFeeds)
            {
                var controller = new NewsFeedViewController(BindedObject, feed, Strings.FeedArticlesId);
                controller.Initialize();
                // Each handler attached here is detached in InternalClean before its controller is
                // disposed.
                controller.ButtonClicked += FeedSelect;
                controller.Populate();
                _feedControllers.Add(controller);
            }
        }
        else
        {
            BindedObject.UpdateHtml(Strings.EmptyFeedListId, HtmlAction.RemoveClass, Strings.HiddenClass);
        }
    }

    public override void Dispose()
    {
        // Teardown goes from the inside out: controllers first, then the manager and button
        // handlers, then the base.
        InternalClean();
        _feedManager.SettingsChanged -= UpdateList;

        _configButton.Click -= ConfigAddClicked;
        _configButton.Dispose();

        base.Dispose();
    }

    private void UpdateList()
    {
        Populate();
    }

    private void FeedSelect(string obj)
    {
        _selectFeed?.Invoke(obj);
    }

    private void ConfigAddClicked(object sender, EventArgs e)
    {
        Application.Instance.SendCommand(new ApplicationCommandOpenPlugin { Name = Strings.ConfigPluginName });
    }

    private void InternalClean()
    {
        foreach (var controller in _feedControllers)
        {
            controller.ButtonClicked -= FeedSelect;
            controller.Dispose();
        }

        // Empties the feed container's HTML so the next populate starts from nothing.
        BindedObject.UpdateHtml(Strings.FeedArticlesId, HtmlAction.Update, string.Empty);

        _feedControllers.Clear();
    }
}
