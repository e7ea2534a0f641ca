/*
 * Displays incoming deal tickets as a stack of notification cards in a headerless popup window.
 * Initialize subscribes to the core's deal-ticket event, the window's visibility change and mouse
 * events on the popup element, and Dispose removes each of those subscriptions. For each ticket,
 * OnDealTicketReceived passes a series of gates, then picks a category, adds a NotificationView,
 * repositions the window and restarts the hide countdown. OnAsyncTimer advances that countdown
 * while the pointer is not over the popup and closes the window when it expires. Whenever the
 * window becomes hidden, every card is disposed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using NotificationCenter;
using NotificationCenterPlugin;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace NotificationCenterPlugin
{
    public sealed class NotificationPopupPlugin : Plugin
    {
        private const string sHtmlVariableName = "dt_body";

        public static PluginInfo GetInfo() => new()
        {
            Name = a.j.쓮(),
            FolderName = a.j.쒵(),
            TemplateName = a.j.쑾(),
            WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
            {
                CachingBehavior = CachingBehavior.Enabled,
                WindowBehavior = NativeWindowBehavior.Popup,
                WindowDefaultPositionType = NativeWindowDefaultPositionType.Manual,
                ShowInTaskbar = false,
                HeaderVisible = false,
            },
        };
        public override Size DefaultSize => new(240, 79);

        private ButtonViewController clearButton;

        private List<ViewController> viewControllers;

        /// <summary>
        /// Elapsed milliseconds since the last reset, counted in 500 ms steps by OnAsyncTimer. It
        /// is reset by a new or removed card, by mouse movement, and when the window hides.
        /// </summary>
        private int hideTimer;

        /// <summary>
        /// Set by mouse movement and cleared on mouse-out. While it is true the countdown does not
        /// advance.
        /// </summary>
        private bool isMouseOver;

        public override void Initialize()
        {
            base.Initialize();
            Core.Instance.DealTicketReceived += OnDealTicketReceived;
            Window.VisibleChangedNative += OnVisibleChangedNative;
            viewControllers = new List<ViewController>();
            clearButton = new ButtonViewController(Window.Browser, a.j.쓎());
            clearButton.Initialize();
            clearButton.Click += OnButtonClear;
            Window.Browser.AddEventHandler(a.j.쓤(), a.j.쒮(), OnMouseMove, true, a.j.쒏());
            Window.Browser.AddEventHandler(a.j.쓤(), a.j.쒥(), OnMouseOut, true, a.j.쒏());
        }

        public override void Dispose()
        {
            Core.Instance.DealTicketReceived -= OnDealTicketReceived;
            Window.VisibleChangedNative -= OnVisibleChangedNative;
            if (clearButton != null)
            {
                clearButton.Click -= OnButtonClear;
                clearButton.Dispose();
            }
            RemoveAllViewControllers();
            Window.Browser.RemoveEventHandler(a.j.쓤(), a.j.쒮(), OnMouseMove);
            Window.Browser.RemoveEventHandler(a.j.쓤(), a.j.쒥(), OnMouseOut);
            base.Dispose();
        }

        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);
            clearButton.Populate();
            // An empty popup is hidden instead of being shown with no cards.
            if (!viewControllers.Any())
            {
                Window.Hide();
            }
        }

        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();
        }

        public override void OnAsyncTimer()
        {
            base.OnAsyncTimer();
            if (Window.IsVisibleNative && !isMouseOver)
            {
                // Each tick counts as 500 ms. With a HidePopupDelay of 5 seconds, the window
                // closes after 10 ticks without hovering.
                hideTimer += 500;
                // The window also closes on the next unhovered tick whenever the notification
                // center itself is visible.
                if (NotificationCenterPlugin.NotificationCenterPluginVisible || hideTimer >= NotificationCenterPlugin.NotificationsManager.HidePopupDelay.TotalMilliseconds)
                {
                    Window.Close();
                }
            }
        }

        private void RemoveAllViewControllers()
        {
            // Any exception from disposing or from the HTML update is logged and not rethrown.
            try
            {
                foreach (var viewController in viewControllers)
                {
                    viewController.Dispose();
                }
                viewControllers.Clear();
                // Empties the card container so the next populate starts with no stale cards.
                Window.Browser.UpdateHtml(a.j.쓯(), HtmlAction.SetHtml, string.Empty);
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }

        private void SetDefaultPosition()
        {
            var workingArea = Application.Instance.SettingsManager.ActiveWindowBound;
            // The window is 238 pixels wide and spans the working area's height minus the 51-pixel
            // top offset.
            var size = new Size(238, workingArea.Height - 51);
            Point location;
            // Top placements replace the element's class, while bottom placements append one. All
            // four placements share the same top edge and differ only horizontally: right
            // placements sit at Right - 238, so Right = 1920 gives x = 1682. An unknown placement
            // puts the window at the origin.
            switch (NotificationCenterPlugin.NotificationsManager.PopupsPosition)
            {
                case PopupsPlacement.TopLeft:
                    Window.Browser.UpdateHtml(a.j.쓤(), HtmlAction.WriteClass, a.j.쒀());
                    location = new Point(workingArea.Left, workingArea.Top + 51);
                    break;
                case PopupsPlacement.TopRight:
                    Window.Browser.UpdateHtml(a.j.쓤(), HtmlAction.WriteClass, a.j.쒀());
                    location = new Point(workingArea.Right - size.Width, workingArea.Top + 51);
                    break;
                case PopupsPlacement.BottomLeft:
                    Window.Browser.UpdateHtml(a.j.쓤(), HtmlAction.AppendClassName, a.j.쒀());
                    location = new Point(workingArea.Left, workingArea.Top + 51);
                    break;
                case PopupsPlacement.BottomRight:
                    Window.Browser.UpdateHtml(a.j.쓤(), HtmlAction.AppendClassName, a.j.쒀());
                    location = new Point(workingArea.Right - size.Width, workingArea.Top + 51);
                    break;
                default:
                    location = Point.Empty;
                    break;
            }
            Window.Bounds = new Rectangle(location, size);
        }

        private void OnRemoveNotificationView(ViewController notificationView)
        {
            // Removes the card's element, drops it from the list and disposes it. The clear button
            // stays visible only while two or more cards remain.
            Window.Browser.UpdateHtml(notificationView.ElementId, HtmlAction.Remove, string.Empty);
            viewControllers.Remove(notificationView);
            notificationView.Dispose();
            clearButton.Visible = viewControllers.Count > 1;
            SetDefaultPosition();
            hideTimer = 0;
        }

        private void OnDealTicketReceived(DealTicket dealTicket)
        {
            // No popup is shown while the notification center is open, or when notifications or
            // popups are switched off globally.
            if (NotificationCenterPlugin.NotificationCenterPluginVisible)
            {
                return;
            }
            if(!NotificationCenterPlugin.NotificationsManager.EnableNotifications)
            {
                return;
            }
            if (!NotificationCenterPlugin.NotificationsManager.ShowPopup)
            {
                return;
            }
            // The enabled custom categories are ordered by SortIndex and the first that matches
            // the ticket wins; when none match, the default category is used.
            var category = NotificationCenterPlugin.NotificationsManager.CustomCategories.Where(x => x.Enable)
                              .OrderBy(x => x.SortIndex)
                              .FirstOrDefault(x => x.Matches(dealTicket)) ??
                          NotificationCenterPlugin.NotificationsManager.DefaultCategory;
            if (category == null)
            {
                return;
            }
            if (!category.ShowInNotificationCenter)
            {
                return;
            }
            if (!category.ShowPopup)
            {
                return;
            }
            // Once MaxPopupsCount cards are showing, further tickets are dropped, not queued.
            if (viewControllers.Count >= NotificationCenterPlugin.NotificationsManager.MaxPopupsCount)
            {
                return;
            }
            var notificationViewState = new ColoredNotification
            {
                Title = dealTicket.Header,
                Message = dealTicket.Description,
                Time = dealTicket.CreationTime,
                CategoryName = category.Name,
                BackgroundColour = category.PopupBackColor,
                TextColour = category.PopupTextColor,
                DealTicket = dealTicket
            };
            // OnRemoveNotificationView is handed to the card so that the card's close button can
            // remove it through this class.
            var notificationView = new NotificationView(Window.Browser, notificationViewState, OnRemoveNotificationView);
            notificationView.Initialize();
            notificationView.Populate();
            viewControllers.Add(notificationView);
            clearButton.Visible = viewControllers.Count > 1;
            SetDefaultPosition();
            hideTimer = 0;
            // The window is shown only when it is not already visible; the card was just added, so
            // the list is non-empty here.
            if (viewControllers.Any() && !Window.IsVisibleNative)
            {
                Window.Show();
            }
        }

        private void OnVisibleChangedNative(INativeWindow nativeWindow)
        {
            // Only the transition to hidden matters. All cards are then disposed and the timer
            // reset, so the next ticket starts a fresh stack.
            if (nativeWindow.IsVisibleNative)
            {
                return;
            }
            RemoveAllViewControllers();
            hideTimer = 0;
        }

        private void OnButtonClear(object sender, EventArgs e)
        {
            // Clear closes the whole window instead of removing cards one by one; when the window
            // reports itself hidden, OnVisibleChangedNative disposes the cards.
            Window.Close();
        }

        private void OnMouseMove(string elementId, object eventParameters)
        {
            // Any movement over the popup restarts the countdown, so the full delay runs again
            // once the pointer leaves.
            hideTimer = 0;
            isMouseOver = true;
        }

        private void OnMouseOut(string elementId, object eventParameters)
        {
            isMouseOver = false;
        }
    }
}
