// Stand-in for the trading platform's API: dragging from and dropping on a plug-in: the types it accepts, the drop the
// user makes (the platform calls OnDragDrop) and the drag it starts (kept until another plug-in takes it).
using System;
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        protected virtual List<Type> DragDropSupportedTypes => new List<Type>();

        public bool AcceptsDrop(object data) => data != null && this.DragDropSupportedTypes.Exists(t => t.IsInstanceOfType(data));

        public virtual void OnDragDrop(NativeDragEventArgs ev)
        {
        }

        /// <summary>The objects of the drag that the plug-in started last.</summary>
        public object[] DraggedData { get; private set; }

        protected void DoDragDrop(object[] data) => this.DraggedData = data;
    }
}
