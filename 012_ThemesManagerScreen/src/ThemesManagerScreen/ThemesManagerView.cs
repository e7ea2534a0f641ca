/*
 * Builds the browser-hosted view of the theme manager on one IHtmlBindable, which every element
 * controller and direct HTML update shares. The constructor creates each controller against its
 * element key and initializes and populates it in turn. BindContext then links controller
 * properties to the bound view model by key, some through converters. Localize writes the header,
 * description and captions. Dispose releases the controllers before the base view. The warning
 * flag is both a bindable property and a direct toggle of a page element.
 */
using App.Text;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Converters;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace ThemesManagerScreen;

internal class ThemesManagerView : BindableView, ILocalizable
{
	private bool isWarningVisible;

	private readonly IHtmlBindable htmlBindable;

	private readonly ButtonViewController primaryButton;

	private readonly ButtonViewController secondaryButton;

	private readonly DropDownViewController themesDropDown;

	private readonly TextBoxViewController nameTextBox;

	private readonly SettingItemContainerViewController settingsContainer;

	private readonly ButtonViewController firstActionButton;

	private readonly ButtonViewController secondActionButton;

	private readonly ButtonViewController thirdActionButton;

	private readonly ButtonViewController fourthActionButton;

	/// <summary>
	/// Exposed to binding as "warning". The setter stores the value with change notification and
	/// then updates the page element, passing HtmlAction 1 for true and 0 for false.
	/// </summary>
	[Bindable("warning")]
	private bool IsWarningVisible
	{
		get
		{
			return isWarningVisible;
		}
		set
		{
			this.SetValue(ref isWarningVisible, value, null, LazyTextTable.쓺());
			htmlBindable.UpdateHtml(LazyTextTable.쓠(), (HtmlAction)(value ? 1 : 0), LazyTextTable.쒤());
		}
	}

	public ThemesManagerView(IHtmlBindable browser)
	{
		this.htmlBindable = browser;
		this.primaryButton = new ButtonViewController(this.htmlBindable, LazyTextTable.쓖());
		this.primaryButton.Initialize();
		this.primaryButton.Populate();
		this.secondaryButton = new ButtonViewController(this.htmlBindable, LazyTextTable.쓯());
		this.secondaryButton.Initialize();
		this.secondaryButton.Populate();
		this.themesDropDown = new DropDownViewController(browser, LazyTextTable.쒉());
		this.themesDropDown.Initialize();
		this.themesDropDown.Populate();
		this.nameTextBox = new TextBoxViewController(browser, LazyTextTable.쒊(), false);
		// The text box uses its own element id as its visibility element, so visibility changes
		// act on the box itself.
		this.nameTextBox.VisibilityElementId = this.nameTextBox.ElementId;
		this.nameTextBox.Initialize();
		this.nameTextBox.Populate();
		this.settingsContainer = new SettingItemContainerViewController(browser, LazyTextTable.쓏());
		this.settingsContainer.Initialize();
		this.settingsContainer.Populate();
		this.firstActionButton = new ButtonViewController(browser, LazyTextTable.쒹());
		this.firstActionButton.Initialize();
		this.firstActionButton.Populate();
		this.secondActionButton = new ButtonViewController(browser, LazyTextTable.쒜());
		this.secondActionButton.Initialize();
		this.secondActionButton.Populate();
		this.thirdActionButton = new ButtonViewController(browser, LazyTextTable.쒌());
		this.thirdActionButton.Initialize();
		this.thirdActionButton.Populate();
		this.fourthActionButton = new ButtonViewController(browser, LazyTextTable.쒿());
		this.fourthActionButton.Initialize();
		this.fourthActionButton.Populate();
	}

	protected override void BindContext()
	{
		base.BindContext();
		// Binds this view's own IsWarningVisible property. ApplyValue is chained onto most
		// bindings in this method so their current value takes effect when binding is set up.
		Bind(this, LazyTextTable.쓠()).ApplyValue();
		Bind(primaryButton, LazyTextTable.쓮(), LazyTextTable.쑾()).ApplyValue();
		Bind(secondaryButton, LazyTextTable.쓮(), LazyTextTable.쓎()).ApplyValue();
		// The theme list and the selected theme reach the drop-down through converters that turn
		// themes into combo items.
		Bind(themesDropDown, LazyTextTable.쓤()).WithConvertor(new ThemesToComboItemsConverter());
		Bind(themesDropDown, LazyTextTable.쒮()).WithConvertor(new ThemeToComboItemConverter());
		// The source flag passes through Negate, so a true source gives false here. The fourth
		// action button binds the same source key without negation, so the two receive opposite
		// values.
		Bind(themesDropDown, LazyTextTable.쒏(), LazyTextTable.쒥()).WithConvertor(new ValueConverter<bool>(Negate)).ApplyValue();
		Bind(nameTextBox, LazyTextTable.쒀(), LazyTextTable.쒍());
		// The selected theme passes through IsDarkTheme, so the text box property receives a
		// boolean rather than the theme.
		Bind(nameTextBox, LazyTextTable.쑽(), LazyTextTable.쒮()).WithConvertor(new ValueConverter<ITheme>(IsDarkTheme));
		Bind(settingsContainer, LazyTextTable.쓈());
		Bind(settingsContainer, LazyTextTable.쓮(), LazyTextTable.쓛()).ApplyValue();
		Bind(firstActionButton, LazyTextTable.쒏(), LazyTextTable.쓸()).ApplyValue();
		Bind(firstActionButton, LazyTextTable.쓮(), LazyTextTable.쒄()).ApplyValue();
		Bind(secondActionButton, LazyTextTable.쓮(), LazyTextTable.쒓()).ApplyValue();
		Bind(thirdActionButton, LazyTextTable.쒏(), LazyTextTable.쒦()).ApplyValue();
		Bind(thirdActionButton, LazyTextTable.쓮(), LazyTextTable.쓧()).ApplyValue();
		Bind(fourthActionButton, LazyTextTable.쒏(), LazyTextTable.쒥()).ApplyValue();
		Bind(fourthActionButton, LazyTextTable.쓮(), LazyTextTable.쓗()).ApplyValue();
	}

	public void Localize()
	{
		SetHeaderText(LazyTextTable.쒷());
		SetDescriptionText(LazyTextTable.쓝());
		// Every caption uses the same third argument to loc._. The first action button and the
		// settings container get no text here.
		primaryButton.Text = loc._(LazyTextTable.쒙(), (string)null, LazyTextTable.쓍());
		secondaryButton.Text = loc._(LazyTextTable.쓞(), (string)null, LazyTextTable.쓍());
		themesDropDown.Label = loc._(LazyTextTable.쓐(), (string)null, LazyTextTable.쓍());
		nameTextBox.Label = loc._(LazyTextTable.쓄(), (string)null, LazyTextTable.쓍());
		secondActionButton.Text = loc._(LazyTextTable.쒲(), (string)null, LazyTextTable.쓍());
		thirdActionButton.Text = loc._(LazyTextTable.쒟(), (string)null, LazyTextTable.쓍());
		fourthActionButton.Text = loc._(LazyTextTable.쒫(), (string)null, LazyTextTable.쓍());
	}

	public override void Dispose()
	{
		// Disposes every controller created in the constructor, then the base view.
		primaryButton.Dispose();
		secondaryButton.Dispose();
		themesDropDown.Dispose();
		nameTextBox.Dispose();
		settingsContainer.Dispose();
		firstActionButton.Dispose();
		secondActionButton.Dispose();
		thirdActionButton.Dispose();
		fourthActionButton.Dispose();
		base.Dispose();
	}

	private void SetHeaderText(string text)
	{
		htmlBindable.UpdateHtml(LazyTextTable.쓳(), (HtmlAction)4, text);
	}

	private void SetDescriptionText(string text)
	{
		htmlBindable.UpdateHtml(LazyTextTable.쒑(), (HtmlAction)4, text);
	}

	/// <summary>
	/// Boxes the inverted flag, since the converter delegate returns object.
	/// </summary>
	private static object Negate(bool value)
	{
		return !value;
	}

	private static object IsDarkTheme(ITheme theme)
	{
		// True only for a non-null theme whose Type is 1; a null theme yields false instead of
		// throwing.
		return theme != null && theme.Type == (ThemeType)1;
	}
}
