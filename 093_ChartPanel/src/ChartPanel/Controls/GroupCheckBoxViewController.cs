/*
 * Wraps a CheckBoxViewController in a group template, forwarding Text and Checked to it and
 * passing Populate, Initialize and event subscription on to the inner checkbox. When the inner
 * checkbox changes, the group raises its own ValueChanged with itself as sender, so handlers
 * receive this controller rather than the inner one.
 */
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace ChartPanel.Controls
{
  internal class GroupCheckBoxViewController : TemplateViewController
  {
    protected CheckBoxViewController checkBox;
    public string Text
    {
      get { return checkBox.Label; }
      set { checkBox.Label = value; }
    }
    public virtual bool Checked
    {
      get { return checkBox.Checked; }
      set { checkBox.Checked = value; }
    }
    public GroupCheckBoxViewController(IHtmlBindable bindedObject, string elementId) : base(bindedObject, HtmlTemplates.Keys.GroupCheckBox(), elementId)
    {
      checkBox = new CheckBoxViewController(BindedObject, ElementId);
    }
    protected override void OnPopulate()
    {
      base.OnPopulate();
      checkBox.Populate();
    }
    protected override void OnInitialize()
    {
      base.OnInitialize();
      checkBox.Initialize();
    }
    protected override void SubscribeEvents()
    {
      base.SubscribeEvents();
      checkBox.ValueChanged += OnCheckBoxValueChanged;
    }
    protected override void UnsubscribeEvents()
    {
      base.UnsubscribeEvents();
      checkBox.ValueChanged -= OnCheckBoxValueChanged;
    }
    protected virtual void OnCheckBoxValueChanged(ViewController sender)
    {
      OnValueChanged(this);
    }
    /// <summary>
    /// The assignment is bracketed by SuspendEvents and ReleaseEvents; the export column group uses
    /// this for programmatic syncing instead of the Checked setter.
    /// </summary>
    internal void SetCheckedSilently(bool value)
    {
      SuspendEvents();
      checkBox.Checked = value;
      ReleaseEvents();
    }
    protected override void UpdateVisibility()
    {
      base.UpdateVisibility();
      // Shows or hides the element through the hidden class to match Visible.
      BindedObject.UpdateHtml(ElementId, Visible ? HtmlAction.Show : HtmlAction.Hide, HtmlTemplates.Keys.HiddenClass());
    }
  }
}
