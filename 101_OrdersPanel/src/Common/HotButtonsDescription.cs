/*
 * Describes toolbar hot buttons: a derived class supplies a dictionary of per-button descriptions,
 * and HotButtonsManager renders them.
 */
using System;
using System.Collections.Generic;

namespace OrdersPanel.Common
{
    public abstract class HotButtonsDescription
    {
        public abstract Dictionary<string, HotButtonDescription> HotButtons { get; }

        /// <summary>
        /// Sets every button's Info to null; derived classes may override this to refresh state
        /// instead.
        /// </summary>
        public virtual void UpdateHotButtons()
        {
            foreach (var hotButton in HotButtons)
                hotButton.Value.Info = null;
        }
    }

    public class HotButtonDescription
    {
        public string ID;
        public string Text;
        public string Info;
        public string ToolTip;
        public Action Action;
        public Func<string> BuildConfirmation;

        public bool Visible;
        public bool Enabled;
    }
}
