// Stand-in for the trading platform's API: the drawing tool that the user is drawing on the chart now (its kind and
// settings), until it is placed or cancelled.
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartNewToolStrategy
    {
        public event Action OnCancelToolCreation;

        public DrawingType DrawingType { get; private set; }

        public IList<SettingItem> Settings { get; private set; }

        public void Start(DrawingType drawingType, IList<SettingItem> settings)
        {
            this.DrawingType = drawingType;
            this.Settings = settings;
        }

        public void Cancel()
        {
            this.DrawingType = DrawingType.None;
            this.Settings = null;
            this.OnCancelToolCreation?.Invoke();
        }
    }
}
