namespace AccountOverviewPanel;

using System;

internal partial class ConnectionFilterToolbarRendererItem
{
    /// <summary>Runs the action each time the user changes the checked connections.</summary>
    public void AfterApply(Action action) => FilterChanged += action;

    public void RemoveAfterApply(Action action) => FilterChanged -= action;
}
