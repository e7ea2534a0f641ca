/*
 * Builds a screen of custom trading sessions and holidays on top of an HTML page: the constructor
 * wraps each page element in a view controller and initializes it, and BindContext then ties those
 * controllers to properties of the binding context. The session and holiday collections in the
 * context drive lists of row controllers, which are rebuilt each time a collection value is
 * converted, and each row's save state is bound back to one of the parent's modify flags. The
 * constructor has to run before BindContext, because binding uses the controllers it creates.
 * Dispose releases the fixed controllers first and then whatever row controllers remain.
 */
using CustomSessionsManagerScreen.Converters;
using CustomSessionsManagerScreen.ViewControllers.CustomHoliday;
using CustomSessionsManagerScreen.ViewControllers.CustomSession;
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using static CustomSessionsManagerScreen.CustomSessionsContainerScreen.CustomSessionsConsts;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Converters;
using TradingPlatform.BusinessLayer;
using TimeZone = TradingPlatform.BusinessLayer.TimeZone;
using System.Collections.ObjectModel;

namespace CustomSessionsManagerScreen.CustomSessionsContainerScreen
{
    public class CustomSessionsContainerView : TradingPlatform.BusinessLayer.DataBinding.Mvvm.BindableView, ILocalizable
    {
        /// <summary>
        /// Fixed controllers, each wrapping one page element whose id comes from the shared
        /// constants; they are created once in the constructor and released in Dispose.
        /// </summary>
        private readonly TextBoxViewController _txtWorkspaceId;
        private readonly DropDownViewController _comTimeZone;
        private readonly ButtonViewController _btnAddSession;
        private readonly ButtonViewController _btnAddHoliday;
        private readonly ViewController _viewSessions;
        private readonly ViewController _viewHolidays;
        private readonly LabelViewController _lblSessions;
        private readonly LabelViewController _lblHolidays;
        private readonly LabelViewController _lblError;
        private readonly LabelViewController _lblLoading;
        private readonly ButtonViewController _btnSave;
        private readonly ButtonViewController _btnLoad;
        private readonly ButtonViewController _btnClear;

        /// <summary>
        /// Row controllers currently shown, replaced as a whole by ReplaceSessionControllers and
        /// ReplaceHolidayControllers, and null until a list is first assigned.
        /// </summary>
        private IList<CustomSessionViewController> _customSessionControllers;
        private IList<CustomHolidayViewController> _customHolidayControllers;

        /// <summary>
        /// Kept so the row factories can attach new child controllers to the same page after
        /// construction.
        /// </summary>
        private readonly IHtmlBindable _browser;
        [TradingPlatform.BusinessLayer.DataBinding.Bindable("sessions")]
        private IList<CustomSessionViewController> CustomSessionControllers
        {
            get { return _customSessionControllers; }
            set { _customSessionControllers = value; }
        }
        [TradingPlatform.BusinessLayer.DataBinding.Bindable("holidays")]
        private IList<CustomHolidayViewController> CustomHolidayControllers
        {
            get { return _customHolidayControllers; }
            set { _customHolidayControllers = value; }
        }

        /// <summary>
        /// Each controller follows the same order: construct it with the browser and an element id,
        /// then Initialize, then Populate. No binding happens here; context values reach the
        /// controllers only once BindContext runs.
        /// </summary>
        public CustomSessionsContainerView(IHtmlBindable browser)
        {
            _browser = browser;

            _txtWorkspaceId = new TextBoxViewController(browser, TXT_WORKSPACE_ID, false);
            ((ViewController)_txtWorkspaceId).Initialize();
            ((ViewController)_txtWorkspaceId).Populate();

            // Every system time zone becomes one entry, shown by its ToString text and carrying
            // the TimeZone object as its value.
            _comTimeZone = new DropDownViewController(browser, COM_TIME_ZONE)
            {
                Items = TimeZones().Select(tz => new ComboItem(tz.ToString(), tz)).ToList()
            };
            ((ViewController)_comTimeZone).Initialize();
            ((ViewController)_comTimeZone).Populate();

            _btnAddSession = new ButtonViewController(browser, BTN_ADD_SESSION);
            ((ViewController)_btnAddSession).Initialize();
            ((ViewController)_btnAddSession).Populate();

            _btnAddHoliday = new ButtonViewController(browser, BTN_ADD_HOLIDAY);
            ((ViewController)_btnAddHoliday).Initialize();
            ((ViewController)_btnAddHoliday).Populate();

            // The visibility element id is the container's own element id, so the VISIBILITY
            // binding in BindContext targets this same element.
            _viewSessions = new ViewController(browser, VIEW_SESSIONS);
            _viewSessions.Initialize();
            _viewSessions.Populate();
            _viewSessions.VisibilityElementId = VIEW_SESSIONS;

            _viewHolidays = new ViewController(browser, VIEW_HOLIDAYS);
            _viewHolidays.Initialize();
            _viewHolidays.Populate();
            _viewHolidays.VisibilityElementId = VIEW_HOLIDAYS;

            _lblSessions = new LabelViewController(browser, LBL_SESSIONS) { VisibilityElementId = LBL_SESSIONS };
            ((ViewController)_lblSessions).Initialize();
            ((ViewController)_lblSessions).Populate();

            _lblHolidays = new LabelViewController(browser, LBL_HOLIDAYS) { VisibilityElementId = LBL_HOLIDAYS };
            ((ViewController)_lblHolidays).Initialize();
            ((ViewController)_lblHolidays).Populate();

            _lblError = new LabelViewController(browser, LBL_ERROR) { VisibilityElementId = LBL_ERROR };
            ((ViewController)_lblError).Initialize();
            ((ViewController)_lblError).Populate();

            _lblLoading = new LabelViewController(browser, LBL_LOADING) { VisibilityElementId = LBL_LOADING };
            ((ViewController)_lblLoading).Initialize();
            ((ViewController)_lblLoading).Populate();

            _btnSave = new ButtonViewController(browser, BTN_SAVE);
            ((ViewController)_btnSave).Initialize();
            ((ViewController)_btnSave).Populate();

            _btnLoad = new ButtonViewController(browser, BTN_LOAD);
            ((ViewController)_btnLoad).Initialize();
            ((ViewController)_btnLoad).Populate();

            _btnClear = new ButtonViewController(browser, BTN_CLEAR);
            ((ViewController)_btnClear).Initialize();
            ((ViewController)_btnClear).Populate();
        }

        /// <summary>
        /// Calls the base first, then binds controller properties to context properties; most
        /// bindings end with ApplyValue, which applies the current value when the binding is made.
        /// </summary>
        protected override void BindContext()
        {
            base.BindContext();

            Bind(_txtWorkspaceId, TXT_VALUE, TXT_WORKSPACE_ID);
            Bind(_comTimeZone, COM_SELECTED_VALUE, COM_TIME_ZONE)
                .WithConvertor(new TimeZoneToComboItemConverter()).ApplyValue();
            Bind(_btnAddSession, IS_DISABLED, CAN_ADD_SESSION).ApplyValue();
            Bind(_btnAddHoliday, IS_DISABLED, CAN_ADD_HOLIDAY).ApplyValue();
            // The list container and its placeholder label read the same collection with opposite
            // tests: a collection with at least one item shows the container, while null or empty
            // shows the label. For example, a collection of 3 sessions gives true for the view and
            // false for the label.
            Bind(_viewSessions, VISIBILITY, NO_SESSIONS)
                .WithConvertor(new ValueConverter<ObservableCollection<CustomSessionModel>>(e => e != null && e.Count > 0)).ApplyValue();
            Bind(_viewHolidays, VISIBILITY, NO_HOLIDAYS)
                .WithConvertor(new ValueConverter<ObservableCollection<CustomHolidayModel>>(e => e != null && e.Count > 0)).ApplyValue();
            Bind(_lblSessions, VISIBILITY, NO_SESSIONS)
                .WithConvertor(new ValueConverter<ObservableCollection<CustomSessionModel>>(e => e == null || e.Count == 0)).ApplyValue();
            Bind(_lblHolidays, VISIBILITY, NO_HOLIDAYS)
                .WithConvertor(new ValueConverter<ObservableCollection<CustomHolidayModel>>(e => e == null || e.Count == 0)).ApplyValue();

            // ReplaceSessionControllers turns the collection value into row controllers. The items
            // factory builds a single row controller with no model, and the remove callback
            // unbinds and disposes a removed row. The discard only drops the returned binding
            // object.
            _ = Bind(NO_SESSIONS)
                .WithConvertor(new ValueConverter<ObservableCollection<CustomSessionModel>>(ReplaceSessionControllers))
                .WithItemsFactory(CustomSession)
                .WithRemoveItemCallback(e =>
                {
                    // Items of any other type are ignored, so nothing is unbound or disposed for
                    // them.
                    if (e is not CustomSessionViewController controller)
                        return;

                    Unbind(controller);
                    controller.Dispose();
                });
            _ = Bind(NO_HOLIDAYS)
                .WithConvertor(new ValueConverter<ObservableCollection<CustomHolidayModel>>(ReplaceHolidayControllers))
                .WithItemsFactory(CustomHoliday)
                .WithRemoveItemCallback(e =>
                {
                    if (e is not CustomHolidayViewController controller)
                        return;

                    Unbind(controller);
                    controller.Dispose();
                });

            // The error text both fills the label and decides its visibility: any non-empty
            // message shows it, and null or empty hides it. The loading label below works the same
            // way.
            Bind(_lblError, VISIBILITY, LBL_ERROR)
                .WithConvertor(new ValueConverter<string>(e => !string.IsNullOrEmpty(e))).ApplyValue();
            Bind(_lblError, TXT_VALUE, LBL_ERROR).ApplyValue();
            Bind(_lblLoading, VISIBILITY, LBL_LOADING)
                .WithConvertor(new ValueConverter<string>(e => !string.IsNullOrEmpty(e))).ApplyValue();
            Bind(_lblLoading, TXT_VALUE, LBL_LOADING).ApplyValue();

            Bind(_btnSave, VISIBILITY, IS_SAVE_VISIBLE).ApplyValue();
            Bind(_btnSave, IS_DISABLED, CAN_SAVE).ApplyValue();
            // Load is enabled only while the error text is null or empty.
            Bind(_btnLoad, IS_ENABLED, LBL_ERROR)
                .WithConvertor(new ValueConverter<string>(e => string.IsNullOrEmpty(e))).ApplyValue();
            Bind(_btnLoad, IS_DISABLED).ApplyValue();
            Bind(_btnClear, IS_DISABLED, CAN_CLEAR).ApplyValue();
        }

        /// <summary>
        /// Base disposal runs first, then each fixed controller is disposed. Row controllers that
        /// were already replaced were disposed in the replace methods, so the loops below reach
        /// only the current lists.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            _txtWorkspaceId.Dispose();
            _comTimeZone.Dispose();
            _btnAddSession.Dispose();
            _btnAddHoliday.Dispose();
            _viewSessions.Dispose();
            _viewHolidays.Dispose();
            _lblSessions.Dispose();
            _lblHolidays.Dispose();
            _lblError.Dispose();
            _lblLoading.Dispose();
            _btnSave.Dispose();
            _btnLoad.Dispose();
            _btnClear.Dispose();

            // These loops dispose the controller lists assigned during binding. A list that was
            // never assigned is treated as empty.
            foreach (CustomSessionViewController sessionViewController in CustomSessionControllers ?? Enumerable.Empty<CustomSessionViewController>())
            {
                ((TradingPlatform.BusinessLayer.DataBinding.Mvvm.BindableView)sessionViewController).Dispose();
            }

            foreach (CustomHolidayViewController holidayController in CustomHolidayControllers ?? Enumerable.Empty<CustomHolidayViewController>())
            {
                ((TradingPlatform.BusinessLayer.DataBinding.Mvvm.BindableView)holidayController).Dispose();
            }
        }

        /// <summary>
        /// Only the three action buttons get translated text here; row controllers call their own
        /// Localize as they are created.
        /// </summary>
        public void Localize()
        {
            _btnSave.Text = loc._("Save");
            _btnLoad.Text = loc._("Load");
            _btnClear.Text = loc._("Clear");
        }

        /// <summary>
        /// Wraps every system time zone as a Local-type TimeZone, keeping the order that
        /// GetSystemTimeZones returns.
        /// </summary>
        private static IEnumerable<TimeZone> TimeZones() => TimeZoneInfo.GetSystemTimeZones().Select(e => new TimeZone(TimeZoneType.Local, e));

        /// <summary>
        /// Unbinds and disposes every current row controller before building new ones, so old rows
        /// keep no bindings to the parent. With a non-null collection of, say, 2 models, the result
        /// is a fresh list of 2 controllers, each bound to its model. With null, the old list is
        /// returned after being cleared, so it is empty, or the result is null if there was no
        /// list.
        /// </summary>
        private object ReplaceSessionControllers(ObservableCollection<CustomSessionModel> e)
        {
            if (CustomSessionControllers != null)
            {
                foreach (CustomSessionViewController controller in CustomSessionControllers)
                {
                    Unbind(controller);
                    controller.Dispose();
                }

                CustomSessionControllers.Clear();
            }

            return e?.Select(CustomSession).ToList() ?? CustomSessionControllers;
        }

        /// <summary>
        /// Same steps as ReplaceSessionControllers, applied to holiday rows and built through
        /// CustomHoliday.
        /// </summary>
        private object ReplaceHolidayControllers(ObservableCollection<CustomHolidayModel> e)
        {
            if (CustomHolidayControllers != null)
            {
                foreach (CustomHolidayViewController controller in CustomHolidayControllers)
                {
                    Unbind(controller);
                    controller.Dispose();
                }

                CustomHolidayControllers.Clear();
            }

            return e?.Select(CustomHoliday).ToList() ?? CustomHolidayControllers;
        }

        /// <summary>
        /// Builds one session row in order: Initialize and Populate, then Localize, then the model
        /// as binding context when e is a bindable entity. Any other e, including null, leaves the
        /// context unset. The row's CAN_SAVE then follows this view's CAN_MODIFY value. The default
        /// null lets the method be called with or without a model.
        /// </summary>
        private CustomSessionViewController CustomSession(object? e = null)
        {
            var sessionViewController = new CustomSessionViewController(_browser);
            ((TradingPlatform.PresentationLayer.Plugins.ViewControllers.ViewController)sessionViewController).Initialize();
            ((TradingPlatform.PresentationLayer.Plugins.ViewControllers.ViewController)sessionViewController).Populate();
            sessionViewController.Localize();

            if (e is TradingPlatform.BusinessLayer.DataBinding.IBindableEntity entity)
                ((TradingPlatform.BusinessLayer.DataBinding.Mvvm.BindableView)sessionViewController).BindingContext = entity;

            Bind(sessionViewController, CAN_SAVE, CAN_MODIFY).ApplyValue();

            return sessionViewController;
        }

        /// <summary>
        /// Mirrors CustomSession for holidays, except that the row's CAN_SAVE follows
        /// CAN_MODIFY_HOLIDAY.
        /// </summary>
        private CustomHolidayViewController CustomHoliday(object? e = null)
        {
            var holidayViewController = new CustomHolidayViewController(_browser);
            ((TradingPlatform.PresentationLayer.Plugins.ViewControllers.ViewController)holidayViewController).Initialize();
            ((TradingPlatform.PresentationLayer.Plugins.ViewControllers.ViewController)holidayViewController).Populate();
            holidayViewController.Localize();

            if (e is TradingPlatform.BusinessLayer.DataBinding.IBindableEntity entity)
                ((TradingPlatform.BusinessLayer.DataBinding.Mvvm.BindableView)holidayViewController).BindingContext = entity;

            Bind(holidayViewController, CAN_SAVE, CAN_MODIFY_HOLIDAY).ApplyValue();

            return holidayViewController;
        }
    }
}
