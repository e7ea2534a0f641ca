using System;

namespace Controllers
{
    internal partial class ClockController
    {
        /// <summary>
        /// The action runs when edited settings are committed to the clock (each time its settings are set).
        /// </summary>
        internal void SubscribeCommitAction(Action<ClockController> action) => SettingsChanged += action;
    }
}
