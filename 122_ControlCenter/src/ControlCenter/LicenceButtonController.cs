/*
 * Handles a button whose click asks the application to open a plugin anchored just below the
 * button's centre. Its Refresh toggles two classes on the button element from the licence
 * connection state: one while connected, the other while in error with non-empty error text.
 * Hidden buttons are left unchanged.
 */
using System;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace ControlCenter
{
    internal class LicenceButtonController : ButtonViewController
    {
        public LicenceButtonController(IHtmlBindable bindable, string elementId) : base(bindable, elementId)
        {
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Subscribed here and removed in Dispose, so the handler is attached exactly as long
            // as the controller is in use.
            base.Click += OnClick;
        }

        public override void Dispose()
        {
            base.Click -= OnClick;
            base.Dispose();
        }

        private void OnClick(object sender, EventArgs e)
        {
            Rectangle bounds = base.Bounds;
            // The anchor point is horizontally centred and 3 pixels under the bottom edge; for
            // X=100, Width=40 and Bottom=20 it is (120, 23).
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = a.n.쓢쑻(),

                Parameters = new PluginParameters()
                    .Add(a.n.쒼(), new Point(bounds.X + bounds.Width / 2, bounds.Bottom + 3))
            });
        }

        public void Refresh()
        {
            if (base.Visible)
            {
                base.BindedObject.UpdateHtml(base.MainElementId, (Core.Instance.Licences.State == ConnectionState.Connected) ? HtmlAction.AddClass : HtmlAction.RemoveClass, a.n.쓢쒖());
                base.BindedObject.UpdateHtml(base.MainElementId, (Core.Instance.Licences.State == ConnectionState.Error && !string.IsNullOrEmpty(Core.Instance.Licences.LastErrorText)) ? HtmlAction.AddClass : HtmlAction.RemoveClass, a.n.쓢쓶());
            }
        }
    }
}
