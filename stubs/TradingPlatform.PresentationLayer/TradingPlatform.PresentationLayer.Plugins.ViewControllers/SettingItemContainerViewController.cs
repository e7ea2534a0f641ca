// Stand-in for the trading platform's API: a settings view that shows an editor for each of its settings (a number
// editor for integer and double settings) and reports each change of a setting's value.
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class SettingItemContainerViewController : ViewController
    {
        private readonly List<SettingItemViewController> controllers = new List<SettingItemViewController>();
        private List<SettingItem> settings = new List<SettingItem>();

        public SettingItemContainerViewController(IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId)
        {
        }

        /// <summary>Setting them replaces the editors with one for each setting.</summary>
        public List<SettingItem> Settings
        {
            get => this.settings;
            set
            {
                this.DisposeEditors();
                this.settings = value ?? new List<SettingItem>();
                foreach (var item in this.settings)
                {
                    SettingItemViewController editor = item switch
                    {
                        SettingItemInteger => new SettingItemNumberViewController<int>(this.BindedObject, item, null, this.ElementId),
                        SettingItemDouble => new SettingItemNumberViewController<double>(this.BindedObject, item, null, this.ElementId),
                        _ => new SettingItemViewController(this.BindedObject, item, null, this.ElementId),
                    };
                    editor.Initialize();
                    editor.Populate();
                    editor.ValueChanged += sender => this.OnValueChanged(sender);
                    this.controllers.Add(editor);
                }
            }
        }

        public bool TryGetViewController<T>(string name, out T viewController)
            where T : ViewController
        {
            viewController = this.controllers.Where(c => c.SettingItem.Name == name).OfType<T>().FirstOrDefault();
            return viewController != null;
        }

        /// <summary>Focuses the first setting's editor.</summary>
        public new void Focus() => this.controllers.FirstOrDefault()?.Focus();

        public override void Dispose()
        {
            this.DisposeEditors();
            base.Dispose();
        }

        private void DisposeEditors()
        {
            foreach (var editor in this.controllers)
                editor.Dispose();
            this.controllers.Clear();
        }
    }
}
