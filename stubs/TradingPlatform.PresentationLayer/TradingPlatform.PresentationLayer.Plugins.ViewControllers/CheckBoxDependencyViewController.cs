// Stand-in for the trading platform's API: a check box (or radio button) whose state drives other controllers, each by
// its dependency delegate (e.g. enabled while checked). With FIX_BEHAIVOUR it acts as a radio button: the user's click
// checks it but can't clear it.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public class CheckBoxDependencyViewController : CheckBoxViewController
    {
        private readonly Dictionary<ViewController, ViewControllerDependencyDelegate> dependencies;

        public CheckBoxDependencyViewController(IHtmlBindable bindedObject, string elementId, Dictionary<ViewController, ViewControllerDependencyDelegate> dependencies)
            : base(bindedObject, elementId)
        {
            this.dependencies = dependencies ?? new Dictionary<ViewController, ViewControllerDependencyDelegate>();
            this.ValueChanged += _ => this.ApplyDependencies();
        }

        public bool FIX_BEHAIVOUR { get; set; }

        public static void EnabilityDependencyDelegate(ViewController dependent, bool isChecked) => dependent.Enabled = isChecked;

        protected override void OnPopulate()
        {
            base.OnPopulate();
            this.ApplyDependencies();
        }

        protected override void SubscribeEvents() => this.BindedObject.AddEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnUserChange, true);

        protected override void UnsubscribeEvents() => this.BindedObject.RemoveEventHandler(this.ValueId, JavaScriptEvent.Change, this.OnUserChange);

        private void OnUserChange(string elementId, object args)
        {
            if (!(args is bool value || bool.TryParse(args?.ToString(), out value)))
                return;
            if (this.FIX_BEHAIVOUR && !value && this.Checked)
                this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetChecked, true);
            else
                this.Checked = value;
        }

        private void ApplyDependencies()
        {
            foreach (var dependency in this.dependencies)
                dependency.Value?.Invoke(dependency.Key, this.Checked);
        }
    }
}
