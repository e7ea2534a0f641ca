/*
 * Edits one synthetic instrument through an HTML template. UI edits go into a private draft of
 * legs, name, group, price modifier and history mode, and reach the live Synthetic only when
 * accept is clicked. Every widget event follows the same path: UpdateDraft copies the widgets into
 * the draft and flags differences, then OnUpdate works out whether the synthetic is new or
 * existing, validates the draft and sets the buttons and info message. Quote, last and mark events
 * from the Synthetic refresh the price labels. OnInitialize must run before OnPopulate, because
 * populate renders into widgets and dropdown items that initialize creates; Dispose unhooks the
 * handlers subscribed there.
 */
namespace SyntheticsScreenPlugin.Controllers;

using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

internal class SyntheticController : TemplateViewController
{
#region Private fields

    private const string SymbolItemTemplate = "SynteticSymbolItem";
    private const string AskValueClass = "askValue";
    private const string BidValueClass = "bidValue";
    private const string LastValueClass = "lastValue";
    private const string MarkValueClass = "markValue";
    private const string CollapserClass = "collapser";
    private const string CloseId = "close";
    private const string CancelId = "cancel";
    private const string AddLegId = "addLeg";
    private const string AcceptId = "accept";
    private const string NameId = "name";
    private const string NameLabelId = "nameLabel";
    private const string LegsContainerId = "legsContainer";
    private const string InfoMessageNewStateClass = "infoMessageNewState";

    private const string OpenId = "open";
    private const string BuyColorId = "buyColor";
    private const string SellColorId = "sellColor";

    /// <summary>
    /// The limit is compared against draft.Items.Count, so it applies to the legs last copied by
    /// UpdateDraft; AddLegButton_Click refuses a new leg and OnUpdate disables the add button once
    /// the count reaches it.
    /// </summary>
    private const int MaxLegs = 50; // max 50 legs

    private readonly PriceLabelViewController askLabel;
    private readonly PriceLabelViewController bidLabel;
    private readonly PriceLabelViewController lastLabel;
    private readonly PriceLabelViewController markLabel;
    private readonly ButtonViewController collapseButton;
    private readonly ButtonViewController cancelButton;
    private readonly ButtonViewController addLegButton;
    private readonly ButtonViewController openButton;
    private readonly ButtonViewController acceptButton;
    private readonly ButtonViewController buyButton;
    private readonly ButtonViewController sellButton;
    private readonly DropDownViewController priceModifierDropDown;
    private readonly DropDownViewController historyModeDropDown;
    private readonly TextBoxViewController nameTextBox;
    private readonly TextBoxViewController groupNameTextBox;
    private readonly LabelViewController nameLabel;

    /// <summary>
    /// Recomputed at the start of every OnUpdate from whether Core's synthetic list contains this
    /// Synthetic. OnPopulate calls OnUpdate before it branches on this field, so the initial New
    /// value is only a starting point.
    /// </summary>
    private SyntheticState state = SyntheticState.New;

    /// <summary>
    /// Leg controllers keyed by their ControlId. Validation (zero values, duplicates) scans this
    /// dictionary rather than the draft, and GetSyntheticItems reads the draft's legs from it.
    /// </summary>
    private readonly Dictionary<string, SyntheticItemViewController> itemControllers;

    /// <summary>
    /// Pending edits. The live Synthetic is only written from here by ApplyDraft, and the draft is
    /// only refilled from it by ResetDraft.
    /// </summary>
    private readonly SyntheticDraft draft;

    private Synthetic currentSynthetic;
    private bool isCollapsed;
    /// <summary>
    /// Set by UpdateDraft when HasChanges finds a difference. Only ApplyDraft and ResetDraft clear
    /// it, so it stays true after the first edit until the draft is applied or reset.
    /// </summary>
    private bool hasChanges;
    /// <summary>
    /// True while ApplyDraft writes the draft to the Synthetic; RevertChanges does nothing while it
    /// is set.
    /// </summary>
    private bool isApplying;
    /// <summary>
    /// True for the duration of OpenButton_Click, so that dropdown ValueChanged events raised while
    /// reverting do not run UpdateDraft and copy half-reset widgets back into the draft.
    /// </summary>
    private bool isOpening;

#endregion

#region Public variables

    /// <summary>
    /// Shown by OnUpdate, with accept disabled, only when no earlier check matched. Every existing
    /// synthetic is caught by an earlier branch, so in practice it applies to new synthetics only.
    /// </summary>
    public string ErrorMessage;

#endregion

#region Public properties

    /// <summary>
    /// Container element that RenderSynthetic fills with the list template and that each leg
    /// controller renders into.
    /// </summary>
    private string InnerHtmlID => ElementId + "_containerBox";

    public Synthetic Synthetic
    {
        get => currentSynthetic;
        private set => currentSynthetic = value;
    }

    public string Text => nameTextBox.Text;

    /// <summary>
    /// The setter returns early when the value is unchanged, so the HTML class update and
    /// CollapsedChanged fire only on a real toggle.
    /// </summary>
    public bool IsCollapsed
    {
        get => isCollapsed;
        set
        {
            if (isCollapsed == value)
            {
                return;
            }

            isCollapsed = value;

            BindedObject.UpdateHtml(ElementId, value ? HtmlAction.AddClass : HtmlAction.RemoveClass, "collapser");
            CollapsedChanged?.Invoke(this);
        }
    }

#endregion

#region Constructors

    /// <summary>
    /// Requires a non-null synthetic because the draft reads Synthetic.Items at once.
    /// Sub-controllers get ids made of ElementId plus a suffix. No leg controllers are created
    /// here; RenderSynthetic creates them during populate.
    /// </summary>
    public SyntheticController(IHtmlBindable bindedObject, Synthetic synthetic, string elementId)
        : base(bindedObject, "synteticSymbol", elementId)
    {
        askLabel = new PriceLabelViewController(BindedObject, ElementId + "_ask", "askValue");
        bidLabel = new PriceLabelViewController(BindedObject, ElementId + "_bid", "bidValue");
        lastLabel = new PriceLabelViewController(BindedObject, ElementId + "_last", string.Empty);
        markLabel = new PriceLabelViewController(BindedObject, ElementId + "_mark", string.Empty);
        collapseButton = new ButtonViewController(BindedObject, ElementId + "_close");
        cancelButton = new ButtonViewController(BindedObject, ElementId + "_cancel");
        addLegButton = new ButtonViewController(BindedObject, ElementId + "_addLeg");
        openButton = new ButtonViewController(BindedObject, ElementId + "_open");
        acceptButton = new ButtonViewController(BindedObject, ElementId + "_accept");
        buyButton = new ButtonViewController(BindedObject, ElementId + "_buyColor");
        sellButton = new ButtonViewController(BindedObject, ElementId + "_sellColor");
        priceModifierDropDown = new DropDownViewController(BindedObject, ElementId + "_name");
        historyModeDropDown = new DropDownViewController(BindedObject, ElementId + "_nameLabel");
        groupNameTextBox = new TextBoxViewController(BindedObject, ElementId + "_infoMessageNewState", true);
        nameTextBox = new TextBoxViewController(BindedObject, ElementId + "_legsContainer", true);
        nameLabel = new LabelViewController(BindedObject, ElementId + "_infoMessageBar");

        Synthetic = synthetic;
        // Only Items and Name are seeded. Each leg is a Clone of the synthetic's leg. GroupName
        // stays null and the other draft values keep their defaults until UpdateDraft or
        // ResetDraft runs.
        draft = new SyntheticDraft
        {
            Items = Synthetic.Items.Select(x => (SyntheticItem)x.Clone()).ToList(),
            Name = Synthetic.Name
        };

        itemControllers = new Dictionary<string, SyntheticItemViewController>();
    }

#endregion

#region Events

    public event Action<bool, SyntheticController>? CloseRequested;

    public event Action<string, SyntheticController>? NameChanged;

    public event Action<string, SyntheticController>? GroupNameChanged;

    public event Action<SyntheticController>? BuyRequested;

    public event Action<SyntheticController>? SellRequested;

    public event Action<SyntheticController>? CollapsedChanged;

#endregion

#region Properties

    /// <summary>
    /// Localization keys are resolved here and passed through loc._ again in OnUpdate when a
    /// message is shown.
    /// </summary>
    private readonly string noSymbolsMessage = loc.key("noLegsMessage");
    private readonly string zeroCoefficientMessage = loc.key("zeroCoefficientMessage");
    private readonly string zeroTradeRatioMessage = loc.key("zeroLegWeightMessage");
    private readonly string duplicateSymbolMessage = loc.key("duplicateLegsMessage");
    private readonly string noChangesMessage = loc.key("maxLegsErrorMessage");

#endregion

#region Public methods

    /// <summary>
    /// Each widget is initialized before its handler is attached. The three Synthetic price
    /// subscriptions at the end are matched by unsubscriptions in Dispose.
    /// </summary>
    protected override void OnInitialize()
    {
        base.OnInitialize();

        groupNameTextBox.Initialize();
        groupNameTextBox.OnTextChanged += GroupName_OnTextChanged;
        nameTextBox.Initialize();
        nameTextBox.OnTextChanged += SyntheticName_OnTextChanged;
        nameLabel.Initialize();
        askLabel.Initialize();
        askLabel.Text = string.Empty;
        bidLabel.Initialize();
        bidLabel.Text = string.Empty;
        lastLabel.Initialize();
        lastLabel.Text = string.Empty;
        markLabel.Initialize();
        markLabel.Text = string.Empty;
        collapseButton.Initialize();
        collapseButton.Click += CollapseButton_Click;
        addLegButton.Initialize();
        addLegButton.Click += AddLegButton_Click;
        openButton.Initialize();
        openButton.Click += OpenButton_Click;
        cancelButton.Initialize();
        cancelButton.Click += CancelButton_Click;
        acceptButton.Initialize();
        acceptButton.Click += AcceptButton_Click;
        buyButton.Initialize();
        buyButton.Click += BuyButton_Click;
        sellButton.Initialize();
        sellButton.Click += SellButton_Click;
        priceModifierDropDown.Initialize();
        // Skip(1) drops the first declared SyntheticPriceModifierType value, so that value is
        // never offered in this dropdown.
        priceModifierDropDown.Items = Enum.GetValues(typeof(SyntheticPriceModifierType))
            .Cast<SyntheticPriceModifierType>()
            .Skip(1)
            .Select(x => new ComboItem(x.GetDescription(), x))
            .ToList();
        priceModifierDropDown.ValueChanged += SyntheticPriceModifierTypeController_ValueChanged;
        historyModeDropDown.Initialize();
        // Two fixed choices; UpdateDraft turns ForceTicks into ForceUseTicksForHistory = true and
        // Standard into false.
        historyModeDropDown.Items = new()
        {
            new(loc._("every"), HistoryMode.Standard),
            new(loc._("once"), HistoryMode.ForceTicks)
        };
        historyModeDropDown.ValueChanged += ForceUseTicksForHistoryController_OnValueChanged;

        Synthetic.NewQuote += Synthetic_NewQuote;
        Synthetic.NewLast += Synthetic_NewLast;
        Synthetic.NewMark += Synthetic_NewMark;
    }

    /// <summary>
    /// RenderSynthetic runs first so the leg controllers and widget values exist before OnUpdate
    /// validates them.
    /// </summary>
    protected override void OnPopulate()
    {
        base.OnPopulate();

        RenderSynthetic(Synthetic);
        groupNameTextBox.Populate();
        nameTextBox.Populate();
        nameTextBox.Focus();
        nameLabel.Populate();
        priceModifierDropDown.Populate();
        historyModeDropDown.Populate();
        askLabel.Populate();
        bidLabel.Populate();
        lastLabel.Populate();
        markLabel.Populate();
        collapseButton.Populate();
        addLegButton.Populate();
        openButton.Populate();
        cancelButton.Populate();
        OnUpdate();

        // A new synthetic with no legs gets one blank leg so the user has a row to fill, and the
        // draft is refreshed from the widgets. An existing synthetic starts collapsed instead. The
        // OnUpdate inside Localize at the end runs again, so validation sees the added leg.
        if (state == SyntheticState.New)
        {
            if (itemControllers.Count == 0)
            {
                AddSyntheticItem(new SyntheticItem());
            }

            UpdateDraft();
        }
        else
        {
            IsCollapsed = true;
        }

        // Fills all four price labels from the current values instead of waiting for the first
        // price event.
        Synthetic_NewItem(true, true, true);
        Localize();
    }

    /// <summary>
    /// OnUpdate runs first so the info message is rebuilt with the current language before the
    /// static texts and every leg controller are localized.
    /// </summary>
    public override void Localize()
    {
        base.Localize();
        OnUpdate();

        BindedObject.UpdateHtml(ElementId + "synthetic", HtmlAction.SetText, loc._("synthetic"));
        BindedObject.UpdateHtml(ElementId + "close", HtmlAction.SetText, loc._("close"));
        BindedObject.UpdateHtml(ElementId + "cancel", HtmlAction.SetText, loc._("cancel"));
        BindedObject.UpdateHtml(ElementId + "name", HtmlAction.SetText, loc._("name"));
        BindedObject.UpdateHtml(ElementId + "nameLabel", HtmlAction.SetText, loc._("nameLabel"));
        BindedObject.UpdateHtml(ElementId + "modeLabel", HtmlAction.SetText, loc._("mode"));

        addLegButton.Text = loc._("addLeg");
        openButton.Text = loc._("open");
        acceptButton.Text = loc._("accept");
        sellButton.Tooltip = loc._("sellColor");
        buyButton.Tooltip = loc._("buyColor");

        foreach (SyntheticItemViewController synteticSymbolItemController in itemControllers.Values)
        {
            synteticSymbolItemController.Localize();
        }
    }

    /// <summary>
    /// Handlers are removed before ClearSyntheticItemList disposes the leg controllers and before
    /// base.Dispose runs.
    /// </summary>
    public override void Dispose()
    {
        Synthetic.NewQuote -= Synthetic_NewQuote;
        Synthetic.NewLast -= Synthetic_NewLast;
        Synthetic.NewMark -= Synthetic_NewMark;
        groupNameTextBox.OnTextChanged -= GroupName_OnTextChanged;
        nameTextBox.OnTextChanged -= SyntheticName_OnTextChanged;
        collapseButton.Click -= CollapseButton_Click;
        buyButton.Click -= BuyButton_Click;
        sellButton.Click -= SellButton_Click;
        priceModifierDropDown.ValueChanged -= SyntheticPriceModifierTypeController_ValueChanged;
        addLegButton.Click -= AddLegButton_Click;
        openButton.Click -= OpenButton_Click;
        cancelButton.Click -= CancelButton_Click;
        acceptButton.Click -= AcceptButton_Click;
        ClearSyntheticItemList();
        base.Dispose();
    }

#endregion

#region Private methods

    private void CollapseButton_Click(object? sender, EventArgs e)
    {
        IsCollapsed = !IsCollapsed;
    }

    /// <summary>
    /// Tells CloseRequested listeners whether the synthetic is already registered with Core.
    /// </summary>
    private void CancelButton_Click(object? sender, EventArgs e)
    {
        RequestClose(state == SyntheticState.Existing);
    }

    /// <summary>
    /// For a new synthetic this closes the editor through RequestClose(false). For an existing one
    /// with edits, it reverts the draft and widgets to the live synthetic. The isOpening flag is
    /// cleared in finally, so an exception does not leave the dropdown handlers muted.
    /// </summary>
    private void OpenButton_Click(object? sender, EventArgs e)
    {
        isOpening = true;

        try
        {
            if (state == SyntheticState.New)
            {
                RequestClose(false);
            }
            else if (hasChanges)
            {
                RevertChanges();
            }

            OnUpdate();
        }
        catch (Exception ex)
        {
            Core.Instance.Loggers.Log(ex);
        }
        finally
        {
            isOpening = false;
        }
    }

    /// <summary>
    /// The new blank leg goes into itemControllers first, then UpdateDraft copies it into the draft
    /// and OnUpdate revalidates, which flags the leg's missing symbol.
    /// </summary>
    private void AddLegButton_Click(object? sender, EventArgs e)
    {
        if (draft.Items.Count < MaxLegs)
        {
            AddSyntheticItem(new SyntheticItem());
            UpdateDraft();
            OnUpdate();
        }
    }

    /// <summary>
    /// Raised only when at least one leg controller exists.
    /// </summary>
    private void BuyButton_Click(object? sender, EventArgs e)
    {
        if (itemControllers.Count > 0)
        {
            BuyRequested?.Invoke(this);
        }
    }

    private void SellButton_Click(object? sender, EventArgs e)
    {
        Action<SyntheticController>? handler = SellRequested;
        handler?.InvokeSafely(this);
    }

    /// <summary>
    /// Muted while OpenButton_Click is running, for the reason given on isOpening.
    /// </summary>
    private void SyntheticPriceModifierTypeController_ValueChanged(ViewController sender)
    {
        if (isOpening)
        {
            return;
        }

        UpdateDraft();
        OnUpdate();
    }

    private void ForceUseTicksForHistoryController_OnValueChanged(ViewController sender)
    {
        if (isOpening)
        {
            return;
        }

        UpdateDraft();
        OnUpdate();
    }

    /// <summary>
    /// The leg is dropped from the dictionary by ControlId and its handlers are detached before the
    /// draft is rebuilt without it.
    /// </summary>
    private void ItemController_Removed(SyntheticItemViewController itemController)
    {
        itemControllers.Remove(itemController.ControlId);
        UnsubscribeItemController(itemController);
        UpdateDraft();
        OnUpdate();
    }

    private void SynteticSymbolItemController_ValueChanged(ViewController sender)
    {
        UpdateDraft();
        OnUpdate();
    }

    /// <summary>
    /// Each price event refreshes only the labels its data affects.
    /// </summary>
    private void Synthetic_NewLast(Symbol symbol, Last last)
    {
        Synthetic_NewItem(false, true, false);
    }

    private void Synthetic_NewQuote(Symbol symbol, Quote quote)
    {
        Synthetic_NewItem(true, false, false);
    }

    private void Synthetic_NewMark(Symbol symbol, Mark mark)
    {
        Synthetic_NewItem(false, false, true);
    }

    /// <summary>
    /// The three flags choose which labels to rewrite. Any exception from reading or formatting
    /// prices is caught and ignored, so a price event never throws back into the Synthetic that
    /// raised it.
    /// </summary>
    private void Synthetic_NewItem(bool updateQuote, bool updateLast, bool updateMark)
    {
        try
        {
            if (Synthetic is null)
            {
                return;
            }

            if (updateQuote)
            {
                askLabel.Text = Synthetic.FormatPrice(Synthetic.Ask);
                bidLabel.Text = Synthetic.FormatPrice(Synthetic.Bid);
            }

            if (updateLast)
            {
                lastLabel.Text = Synthetic.FormatPrice(Synthetic.Last);
            }

            if (updateMark)
            {
                markLabel.Text = Synthetic.FormatPrice(Synthetic.Mark);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Legs without a symbol are removed first, so they never reach ApplyDraft. A new synthetic is
    /// then registered with Core, which makes OnUpdate's Contains check report Existing from then
    /// on.
    /// </summary>
    private void AcceptButton_Click(object? sender, EventArgs e)
    {
        RemoveEmptyItems();
        ApplyDraft();

        if (state == SyntheticState.New)
        {
            Core.Instance.AddSynthetic(Synthetic);
        }

        Synthetic_NewItem(true, true, true);
        OnUpdate();
    }

    /// <summary>
    /// Returns early when the draft already holds this text, so NameChanged fires only for a real
    /// rename. The header label follows the text box.
    /// </summary>
    private void SyntheticName_OnTextChanged()
    {
        if (draft.Name == nameTextBox.Text)
        {
            return;
        }

        UpdateDraft();
        nameLabel.Text = nameTextBox.Text;
        OnUpdate();
        NameChanged?.Invoke(nameTextBox.Text, this);
    }

    /// <summary>
    /// Same early return as the name handler, comparing against the draft's group name.
    /// </summary>
    private void GroupName_OnTextChanged()
    {
        if (draft.GroupName == groupNameTextBox.Text)
        {
            return;
        }

        UpdateDraft();
        OnUpdate();
        GroupNameChanged?.Invoke(groupNameTextBox.Text, this);
    }

    /// <summary>
    /// Collects the item held by each leg controller, in the dictionary's enumeration order.
    /// </summary>
    private List<SyntheticItem> GetSyntheticItems()
    {
        return itemControllers.Select(x => x.Value.SyntheticItem).ToList();
    }

    /// <summary>
    /// The branches are tested in order and only the first match applies. For example, an existing
    /// synthetic with a zero-coefficient leg shows the zero-coefficient message with accept
    /// disabled and never reaches the visibility branches below. Buy and sell depend on the live
    /// Synthetic's legs, not on the draft.
    /// </summary>
    public void OnUpdate()
    {
        state = Core.Instance.Synthetics.Contains(Synthetic) ? SyntheticState.Existing : SyntheticState.New;

        var errorMessage = string.Empty;

        addLegButton.Enabled = draft.Items.Count < MaxLegs;
        acceptButton.Enabled = true;
        buyButton.Enabled = Synthetic.Items.Count > 0;
        sellButton.Enabled = Synthetic.Items.Count > 0;

        // All returns true for an empty list, so an empty draft counts as having no symbols.
        var hasNoSymbols = draft.Items.All(x => x.Symbol is null);

        // Because & binds tighter than && and ||, this reads (New and no symbols) or (Existing and
        // no symbols and changed and at least one leg). An existing synthetic with every leg
        // removed fails the Any test and falls to the next branch, which shows the open button.
        if (state == SyntheticState.New & hasNoSymbols ||
            state == SyntheticState.Existing & hasNoSymbols && hasChanges && draft.Items.Any())
        {
            errorMessage = loc._(noSymbolsMessage);
            acceptButton.Enabled = false;
            buyButton.Enabled = false;
            sellButton.Enabled = false;
        }
        else if (state == SyntheticState.Existing && !draft.Items.Any())
        {
            openButton.Visible = true;
        }
        else if (HasZeroCoefficient())
        {
            errorMessage = loc._(zeroCoefficientMessage);
            acceptButton.Enabled = false;
        }
        else if (HasZeroTradeRatio())
        {
            errorMessage = loc._(zeroTradeRatioMessage);
            acceptButton.Enabled = false;
        }
        else if (itemControllers.Any(x => HasDuplicateSymbol(x.Value.SyntheticItem)))
        {
            errorMessage = loc._(duplicateSymbolMessage);
            acceptButton.Enabled = false;
        }
        else if (state == SyntheticState.Existing && !hasChanges)
        {
            errorMessage = loc._(noChangesMessage);
            acceptButton.Visible = false;
            openButton.Visible = false;
        }
        else if (state == SyntheticState.Existing)
        {
            acceptButton.Visible = true;
            openButton.Visible = true;
        }
        else if (!string.IsNullOrEmpty(ErrorMessage))
        {
            acceptButton.Enabled = false;
            errorMessage = ErrorMessage;
        }

        // Returns before setting any text, so an empty message never writes over the element's
        // text.
        if (string.IsNullOrEmpty(errorMessage))
        {
            BindedObject.UpdateHtml(
                ElementId + "infoMessage",
                HtmlAction.SetClass,
                "infoMessageNewState");

            return;
        }

        BindedObject.UpdateHtml(ElementId + "infoMessage", HtmlAction.SetText, errorMessage);
        BindedObject.UpdateHtml(ElementId + "infoMessage", HtmlAction.SetClass, "infoMessageNewState");
    }

    /// <summary>
    /// The controller receives a Clone of the item, so editing in the UI does not change the item
    /// passed in, such as a live synthetic leg from RenderSynthetic. Dictionary.Add throws if a
    /// ControlId is already present.
    /// </summary>
    private void AddSyntheticItem(SyntheticItem item)
    {
        SyntheticItemViewController itemController = new(BindedObject, (SyntheticItem)item.Clone(), InnerHtmlID);
        itemController.Initialize();
        itemController.Populate();
        itemController.ValueChanged += SynteticSymbolItemController_ValueChanged;
        itemController.RemoveRequested += ItemController_Removed;
        itemControllers.Add(itemController.ControlId, itemController);
    }

    private void UnsubscribeItemController(SyntheticItemViewController itemController)
    {
        itemController.ValueChanged -= SynteticSymbolItemController_ValueChanged;
        itemController.RemoveRequested -= ItemController_Removed;
    }

    /// <summary>
    /// Handlers are detached before each controller is disposed. The dictionary is cleared after
    /// the loop, because removing entries while enumerating it would throw.
    /// </summary>
    private void ClearSyntheticItemList()
    {
        foreach (var itemController in itemControllers)
        {
            UnsubscribeItemController(itemController.Value);

            itemController.Value.Dispose();
        }

        itemControllers.Clear();
    }

    /// <summary>
    /// Empties the element's HTML before disposing, so the block disappears from the page.
    /// </summary>
    public void Remove()
    {
        BindedObject.UpdateHtml(ElementId, HtmlAction.SetContent, string.Empty);
        Dispose();
    }

    /// <summary>
    /// The price modifier and history mode are set before Reinitialize receives the draft legs, and
    /// the rename follows. The group is renamed only when the draft's GroupName is non-null, which
    /// is true only after UpdateDraft or ResetDraft has run. hasChanges is cleared once everything
    /// has been applied.
    /// </summary>
    private void ApplyDraft()
    {
        isApplying = true;

        Synthetic.PriceModifierType = draft.PriceModifierType;
        Synthetic.ForceUseTicksForHistory = draft.ForceUseTicksForHistory;
        Synthetic.Reinitialize(draft.Items);
        Synthetic.Rename(draft.Name);

        if (draft.GroupName is not null)
        {
            Synthetic.RenameGroup(draft.GroupName);
        }

        isApplying = false;
        hasChanges = false;
    }

    /// <summary>
    /// Reads every widget into the draft. The price modifier cast assumes the dropdown has a
    /// selection. The history mode is copied only when an item is selected; otherwise the previous
    /// draft value is kept.
    /// </summary>
    private void UpdateDraft()
    {
        draft.Items = GetSyntheticItems().ToList();
        draft.Name = nameTextBox.Text;
        draft.GroupName = groupNameTextBox.Text;
        draft.PriceModifierType = (SyntheticPriceModifierType)priceModifierDropDown.SelectedItem.Value;

        if (historyModeDropDown.SelectedItem is not null)
        {
            draft.ForceUseTicksForHistory = (HistoryMode)historyModeDropDown.SelectedItem.Value == HistoryMode.ForceTicks;
        }

        if (HasChanges())
        {
            hasChanges = true;
        }
    }

    /// <summary>
    /// Without an argument, listeners are told the synthetic is existing.
    /// </summary>
    private void RequestClose(bool isExisting = true)
    {
        CloseRequested?.Invoke(isExisting, this);
    }

    /// <summary>
    /// Iterates over a ToList snapshot because entries are removed from the dictionary inside the
    /// loop. For example, legs A, empty, B leave A and B, and the final UpdateDraft makes the draft
    /// hold only those two before ApplyDraft.
    /// </summary>
    private void RemoveEmptyItems()
    {
        foreach (var itemController in itemControllers.ToList())
        {
            if (itemController.Value.SyntheticItem.Symbol is not null)
            {
                continue;
            }

            itemController.Value.Remove();
            itemControllers.Remove(itemController.Value.ControlId);
        }

        UpdateDraft();
    }

    /// <summary>
    /// Refills the draft from the live synthetic; a missing group becomes an empty string.
    /// </summary>
    private void ResetDraft()
    {
        draft.Items = Synthetic.Items.Select(x => (SyntheticItem)x.Clone()).ToList();
        draft.Name = Synthetic.Name;
        draft.GroupName = Synthetic.Group?.GroupName ?? string.Empty;
        draft.PriceModifierType = Synthetic.PriceModifierType;
        draft.ForceUseTicksForHistory = Synthetic.ForceUseTicksForHistory;
        hasChanges = false;
    }

    /// <summary>
    /// Empties the container, inserts the list template and rebuilds every leg controller from the
    /// synthetic's legs before setting the name, group and dropdown widgets.
    /// </summary>
    private void RenderSynthetic(Synthetic synthetic)
    {
        BindedObject.UpdateHtml(InnerHtmlID, HtmlAction.SetText, string.Empty);
        BindedObject.InsertTemplate("synteticList", ElementId + "synteticList", InnerHtmlID);
        ClearSyntheticItemList();

        foreach (var synteticSymbol in synthetic.Items)
        {
            AddSyntheticItem(synteticSymbol);
        }

        nameTextBox.Text = synthetic.Name;
        nameLabel.Text = synthetic.Name;
        groupNameTextBox.Text = synthetic.Group?.GroupName ?? string.Empty;

        priceModifierDropDown.SetValue(synthetic.PriceModifierType);
        // Maps the bool back to the matching HistoryMode item; true selects ForceTicks.
        historyModeDropDown.SelectedItem = historyModeDropDown.Items.FirstOrDefault(x =>
            (HistoryMode)x.Value == (synthetic.ForceUseTicksForHistory ? HistoryMode.ForceTicks : HistoryMode.Standard));
    }

    private bool HasZeroCoefficient()
    {
        return itemControllers.Any(x => x.Value.SyntheticItem.Coefficient == 0);
    }

    private bool HasZeroTradeRatio()
    {
        return itemControllers.Any(x => x.Value.SyntheticItem.TradeRatio == 0);
    }

    /// <summary>
    /// Counts legs whose non-null symbol equals item's. With more than one match, only the last
    /// matching leg is marked as an error and true is returned; otherwise error states are cleared
    /// on every leg. Example: for legs A, B, A, the call for A marks the third leg and returns
    /// true. For legs A, B, each call clears all marks and returns false.
    /// </summary>
    private bool HasDuplicateSymbol(SyntheticItem item)
    {
        var syntheticsWithCurrentItem = itemControllers.Where(x =>
            x.Value.SyntheticItem.Symbol is not null && x.Value.SyntheticItem.Symbol == item.Symbol);

        if (syntheticsWithCurrentItem.Count() > 1)
        {
            var lastItem = syntheticsWithCurrentItem.Last();
            lastItem.Value.SetErrorState = true;
            return true;
        }

        foreach (var itemController in itemControllers)
        {
            itemController.Value.SetErrorState = false;
        }

        return false;
    }

    /// <summary>
    /// Does nothing during ApplyDraft or when the draft already matches; otherwise resets the draft
    /// and re-renders the widgets from the live synthetic.
    /// </summary>
    public void RevertChanges()
    {
        if (!isApplying && HasChanges())
        {
            ResetDraft();
            RenderSynthetic(Synthetic);
        }
    }

    /// <summary>
    /// The scalar checks run first, and the count check guarantees both leg lists have the same
    /// length before the indexed loop. A null group and an empty group compare equal, because both
    /// become an empty string. Legs are compared by position, so swapping two legs counts as a
    /// change.
    /// </summary>
    private bool HasChanges()
    {
        if (draft.Items.Count != Synthetic.Items.Count)
        {
            return true;
        }

        if (draft.Name != Synthetic.Name)
        {
            return true;
        }

        if ((draft.GroupName ?? string.Empty) != (Synthetic.Group?.GroupName ?? string.Empty))
        {
            return true;
        }

        if (draft.PriceModifierType != Synthetic.PriceModifierType)
        {
            return true;
        }

        if (draft.ForceUseTicksForHistory != Synthetic.ForceUseTicksForHistory)
        {
            return true;
        }

        for (var i = 0; i < draft.Items.Count; i++)
        {
            if (draft.Items[i].Symbol != Synthetic.Items[i].Symbol ||
                draft.Items[i].TradeRatio != Synthetic.Items[i].TradeRatio ||
                draft.Items[i].Coefficient != Synthetic.Items[i].Coefficient)
            {
                return true;
            }
        }

        return false;
    }

#endregion

    /// <summary>
    /// Existing means the synthetic is in Core.Instance.Synthetics; New means it is not.
    /// </summary>
    private enum SyntheticState
    {
        New,
        Existing
    }

    /// <summary>
    /// Dropdown values only; they are stored as a bool in ForceUseTicksForHistory.
    /// </summary>
    private enum HistoryMode
    {
        Standard,
        ForceTicks
    }

    /// <summary>
    /// Pending values that the UI edits; they are written to the Synthetic only by ApplyDraft and
    /// refilled from it by ResetDraft.
    /// </summary>
    private class SyntheticDraft
    {
        public List<SyntheticItem> Items;
        public string Name;
        public string? GroupName { get; internal set; }
        public SyntheticPriceModifierType PriceModifierType { get; internal set; }
        public bool ForceUseTicksForHistory { get; internal set; }
    }
}
