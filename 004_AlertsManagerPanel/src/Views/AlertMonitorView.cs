/*
 * Abstract base view that creates six HTML-bound controllers over one browser: a check box, a text
 * box, a drop-down of after-execution actions and three buttons. The constructor builds each
 * controller and runs Initialize then Populate on it. BindContext wires their members to the
 * context. Localize sets display text, and Dispose releases the base view and then every
 * controller.
 */
#nullable enable

using System;
using System.Linq;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.BusinessLayer.DataBinding.Converters;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

using AlertMonitorAfterExecutionAction = TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.Models.AlertMonitorAfterExecutionAction;

namespace AlertsManagerPanel.Views
{
    public abstract class AlertMonitorView : BindableView, ILocalizable
    {
        private readonly CheckBoxViewController checkBox;
        private readonly TextBoxViewController textBox;
        private readonly DropDownViewController afterExecutionActionDropDown;
        private readonly ButtonViewController firstButton;
        private readonly ButtonViewController secondButton;
        private readonly ButtonViewController thirdButton;

        protected AlertMonitorView(IHtmlBindable browser)
        {
            checkBox = new CheckBoxViewController(browser, a.m.쒊());
            checkBox.Initialize();
            checkBox.Populate();

            textBox = new TextBoxViewController(browser, a.m.쓏(), false);
            textBox.Initialize();
            textBox.Populate();

            // Items holds every enum value, each wrapped in a ComboItem whose text is the value's
            // description and whose comparable value is the enum itself, so a selection maps
            // straight back to the enum.
            afterExecutionActionDropDown = new DropDownViewController(browser, a.m.쒹())
            {
                Items = Enum.GetValues<AlertMonitorAfterExecutionAction>().Select(t => new ComboItem(t.GetDescription(), (IComparable)t)).ToList(),
            };
            afterExecutionActionDropDown.Initialize();
            afterExecutionActionDropDown.Populate();

            firstButton = new ButtonViewController(browser, a.m.쒜());
            firstButton.Initialize();
            firstButton.Populate();

            secondButton = new ButtonViewController(browser, a.m.쒌());
            secondButton.Initialize();
            secondButton.Populate();

            thirdButton = new ButtonViewController(browser, a.m.쒿());
            thirdButton.Initialize();
            thirdButton.Populate();
        }

        /// <summary>
        /// Base bindings are set up first; each binding here then ends with ApplyValue.
        /// </summary>
        protected override void BindContext()
        {
            base.BindContext();

            Bind(checkBox, a.m.쓮(), a.m.쒊()).ApplyValue();
            // The text box takes two bindings, and this one shares its third argument with the
            // check box binding above.
            Bind(textBox, a.m.쑾(), a.m.쒊()).ApplyValue();
            Bind(textBox, a.m.쓎(), a.m.쓏()).ApplyValue();

            // The converter turns between the enum value and the ComboItem shown, because the
            // drop-down's items are ComboItems and not raw enum values.
            Bind(afterExecutionActionDropDown, a.m.쓤(), a.m.쒮()).WithConvertor(new EnumToComboItemConverter()).ApplyValue();

            Bind(firstButton, a.m.쒏(), a.m.쒥()).ApplyValue();
            Bind(firstButton, a.m.쒀(), a.m.쒍()).ApplyValue();

            // The first button's second binding and both bindings here share the same second
            // argument, each against a different third argument.
            Bind(secondButton, a.m.쒀(), a.m.쑽()).ApplyValue();
            Bind(thirdButton, a.m.쒀(), a.m.쓈()).ApplyValue();
        }

        /// <summary>
        /// The first button and the text box get no localized text here.
        /// </summary>
        public virtual void Localize()
        {
            checkBox.Label = loc._(a.m.쓛(), null, a.m.쓸());
            afterExecutionActionDropDown.Localize();
            secondButton.Text = loc._(a.m.쒄(), null, a.m.쓸());
            thirdButton.Text = loc._(a.m.쒓(), null, a.m.쓸());
        }

        public override void Dispose()
        {
            // The base view is disposed before the controllers it binds.
            base.Dispose();
            checkBox.Dispose();
            textBox.Dispose();
            afterExecutionActionDropDown.Dispose();
            firstButton.Dispose();
            secondButton.Dispose();
            thirdButton.Dispose();
        }
    }
}
