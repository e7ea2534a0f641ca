/*
 * Builds the advanced alert monitor's editor from three parts: an expression container where
 * conditions are composed from symbol, account and custom operands, a button that runs the
 * actions, and one action template controller per ActionWrapper in a bound collection. BindContext
 * connects all three to the binding context. The action list is rebuilt from scratch whenever the
 * bound collection is converted or any action changes type. Every action controller made by
 * ControllerFactory is subscribed to ActionTypeChanged and has to be released through
 * DestroyController.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlertsManagerPanel.Business;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Converters;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.Expressions;
using TradingPlatform.PresentationLayer.Plugins.CustomActions;
using TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions;
using TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions.Misc;
using TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions.Operands;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.CustomActions;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.ExpressionControllers;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.ExpressionControllers.Builders;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.ExpressionControllers.Models;

namespace AlertsManagerPanel.Views
{
    public class AdvancedAlertMonitorView : AlertMonitorView
    {
        private readonly IHtmlBindable _browser;

        private ExpressionContainerViewController _controller;
        private ButtonViewController _runAction;
        private IList<CustomActionTemplateViewController> _actionsViewControllers;

        /// <summary>
        /// Action types left out of the list each action controller offers; every other
        /// CustomActionType value is allowed.
        /// </summary>
        private static readonly CustomActionType[] ExcludeActions =
        {
            CustomActionType.EnablePlatformByTime,
            CustomActionType.DisablePlatformByTime
        };

        public AdvancedAlertMonitorView(IHtmlBindable browser) : base(browser)
        {
            _browser = browser;

            var context = new ExpressionContainerViewControllerContext
            {
                Factory = AlertMonitorExpressionModelFactory.Instance,
                AvailableOperands = new IExpressionOperand[]
                {
                    new SymbolOperand(null, LocalizationKeys.OPERAND),
                    new AccountOperand(null, LocalizationKeys.OPERAND),
                    new CustomDoubleOperand(),
                    new CustomIntegerOperand(),
                    new CustomStringOperand(LocalizationKeys.OPERAND),
                    new CustomDateTimeOperand()
                }
            };
            // Assigned after the initializer because the builder factory captures context itself.
            context.ExpressionBuilderFactory = (t) => new AlertMonitorExpressionBuilder(t, context);

            _controller = new(browser,
                context,
                new ExpressionContainerViewControllerConfig
                {
                    SettingsParentIdFactory = static (t) => t,
                    FirstExpressionClass = LocalizationKeys.CONDITION,
                    ExpressionSettingsHandler = static (t, settings) =>
                    {
                        // Prepends a label so the first condition reads with WHEN and each later
                        // one with AND.
                        settings.Insert(0, new SettingItemLabel(LocalizationKeys.CONDITION_TYPE,
                            t.IsFirst ? LocalizationKeys.WHEN : LocalizationKeys.AND));
                    },
                    RemoveLastBracketController = true
                },
                LocalizationKeys.CONDITIONS);

            _controller.Initialize();
            _controller.Populate();

            _runAction = new ButtonViewController(browser, LocalizationKeys.EXECUTE_ACTIONS);
            _runAction.Initialize();
            _runAction.Populate();

            // Starts empty so that Dispose, Convert and OnActionTypeChanged can iterate before any
            // collection is bound.
            ActionsViewControllers = new List<CustomActionTemplateViewController>();
        }

        protected override void BindContext()
        {
            base.BindContext();

            Bind(_controller, LocalizationKeys.EXPRESSION);
            Bind(_runAction, LocalizationKeys.CLICK).ApplyValue();

            // The converter turns the bound ObservableCollection of ActionWrapper into
            // controllers. The items factory and remove callback create and destroy controllers
            // for single items.
            Bind(nameof(ActionsViewControllers))
                .WithConvertor(new ValueConverter<global::System.Collections.ObjectModel.ObservableCollection<ActionWrapper>>(Convert))
                .WithItemsFactory(ControllerFactory)
                .WithRemoveItemCallback(DestroyController);
        }

        public override void Localize()
        {
            base.Localize();
            _runAction.Text = loc._(LocalizationKeys.RUN_ACTIONS);
        }

        public override void Dispose()
        {
            base.Dispose();
            _runAction.Dispose();

            foreach (var actionsViewController in ActionsViewControllers)
                DestroyController(actionsViewController);
        }

        /// <summary>
        /// Creates, initializes and populates a controller for one ActionWrapper, and stores the
        /// wrapper in Tag so OnActionTypeChanged can recover it. Anything that is not an
        /// ActionWrapper yields null.
        /// </summary>
        private CustomActionTemplateViewController ControllerFactory(object item)
        {
            var wrapper = item as ActionWrapper;
            if (wrapper is null)
                return null;

            var viewController = CustomActionTemplateViewController.Create(_browser, wrapper, null, LocalizationKeys.ACTION);
            viewController.RegisteredActions = Enum.GetValues<CustomActionType>().Except(ExcludeActions).ToArray();
            viewController.Initialize();
            viewController.Populate();
            viewController.Tag = wrapper;

            viewController.ActionTypeChanged += OnActionTypeChanged;

            // Exposes the controller's IsValid through the binding.
            Bind(viewController, nameof(viewController.IsValid)).ApplyValue();

            return viewController;
        }

        private void DestroyController(CustomActionTemplateViewController controller)
        {
            controller.ActionTypeChanged -= OnActionTypeChanged;
            controller.Dispose();
        }

        /// <summary>
        /// Destroys and clears the current controllers before building one per wrapper. A null
        /// collection returns the now-empty existing list.
        /// </summary>
        private object Convert(global::System.Collections.ObjectModel.ObservableCollection<ActionWrapper> wrappers)
        {
            foreach (var actionsViewController in ActionsViewControllers)
                DestroyController(actionsViewController);
            ActionsViewControllers.Clear();

            return wrappers?.Select(ControllerFactory).ToList() ?? ActionsViewControllers;
        }

        /// <summary>
        /// Adapter for the binding's remove callback, which passes an object. Anything other than
        /// an action controller is ignored.
        /// </summary>
        private void DestroyController(object item)
        {
            if (item is not CustomActionTemplateViewController controller)
                return;
            DestroyController(controller);
        }

        /// <summary>
        /// Copies the controller's new settings into its wrapper, then rebuilds every controller
        /// from the wrappers in their current order, so the changed one gets a template for its new
        /// type. For example, with three actions where the second changes type, all three are
        /// destroyed and three fresh ones are added to the same list.
        /// </summary>
        private void OnActionTypeChanged(CustomActionTemplateViewController controller)
        {
            if (controller.Tag is ActionWrapper wrapper)
            {
                wrapper.Settings = controller.ActionWrapper.Settings;
            }

            // Wrappers are gathered before the controllers are destroyed. OfType drops any
            // controller whose Tag is not an ActionWrapper.
            var steps = Enumerable.OfType<ActionWrapper>(ActionsViewControllers.Select(static (t) => t.Tag)).ToArray();

            foreach (var actionsViewController in ActionsViewControllers)
                DestroyController(actionsViewController);
            ActionsViewControllers.Clear();

            ActionsViewControllers.AddRange(steps.Select(ControllerFactory));
        }

        [Bindable("items")]
        private IList<CustomActionTemplateViewController> ActionsViewControllers
        {
            get => _actionsViewControllers;
            set => _actionsViewControllers = value;
        }
    }
}
