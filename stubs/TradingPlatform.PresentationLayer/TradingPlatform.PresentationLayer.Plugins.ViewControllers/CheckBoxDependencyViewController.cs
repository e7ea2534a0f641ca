// Stand-in for the trading platform's API: a check box whose state drives other view controllers (e.g. enables them).
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class CheckBoxDependencyViewController : CheckBoxViewController
    {
        private readonly Dictionary<ViewController, ViewControllerDependencyDelegate> dependencies;

        public CheckBoxDependencyViewController(IHtmlBindable bindedObject, string elementId, Dictionary<ViewController, ViewControllerDependencyDelegate> dependencies)
            : base(bindedObject, elementId)
        {
            this.dependencies = dependencies ?? new Dictionary<ViewController, ViewControllerDependencyDelegate>();
            this.ValueChanged += _ => this.ApplyDependencies();
        }

        /// <summary>The dependent controller is enabled while the box is checked.</summary>
        public static void EnabilityDependencyDelegate(ViewController dependent, bool isChecked) => dependent.Enabled = isChecked;

        public bool FIX_BEHAIVOUR { get; set; }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            this.ApplyDependencies();
        }

        private void ApplyDependencies()
        {
            foreach (var dependency in this.dependencies)
                dependency.Value(dependency.Key, this.Checked);
        }
    }
}
