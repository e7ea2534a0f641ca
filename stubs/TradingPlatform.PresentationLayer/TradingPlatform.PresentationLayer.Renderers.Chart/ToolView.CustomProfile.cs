// Stand-in for the trading platform's API: what a drawing's view is told by the chart (its placing finished, a move of
// it finished, the theme or language changed), its hit test, and its points' screen places in a window.
using System;
using System.Drawing;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ToolView
    {
        /// <summary>The user placed its last point.</summary>
        public virtual void OnFinishCreationTool()
        {
        }

        /// <summary>The user dropped it after moving it.</summary>
        public virtual void ProcessMoveFinish()
        {
        }

        public virtual void OnThemeChanged() => this.dataCacheTool.ThemeChanged(false);

        public virtual void Localize()
        {
        }

        /// <summary>Whether the point (x, y) hits it: inside the bounds of its points' screen places.</summary>
        public virtual bool IsSelectCheck(int x, int y, Rectangle screenRect)
        {
            if (this.screenPoints.Length == 0)
                return false;
            var bounds = this.ScreenBounds();
            return x >= bounds.Left && x <= bounds.Right && y >= bounds.Top && y <= bounds.Bottom;
        }

        /// <summary>The bounds of its points' screen places (it has at least one).</summary>
        protected Rectangle ScreenBounds()
        {
            int left = this.screenPoints.Min(p => p[0]), right = this.screenPoints.Max(p => p[0]);
            int top = this.screenPoints.Min(p => p[1]), bottom = this.screenPoints.Max(p => p[1]);
            return Rectangle.FromLTRB(left, top, right, bottom);
        }

        /// <summary>Takes all its points' screen places in the window (time to the bar's column, price to its row).</summary>
        public void UpdateScreenPointsALL(ChartWindow window)
        {
            var points = this.dataCacheTool.Points;
            if (this.screenPoints.Length != points.Length)
                this.screenPoints = points.Select(_ => new int[2]).ToArray();
            for (int i = 0; i < points.Length; i++)
            {
                this.screenPoints[i][0] = (int)Math.Round(window.PointsConverter.GetScreenX((long)points[i][0], null));
                this.screenPoints[i][1] = (int)Math.Round(window.PointsConverter.GetScreenY(points[i][1]));
            }
        }
    }
}
