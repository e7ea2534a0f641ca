// Stand-in for the trading platform's API: a toolbar drawn natively into a window's rendering control: its items laid
// out from the left (or the right, as each item asks), each drawn with its text; a derived renderer draws itself.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRenderer : Renderer
    {
        private readonly BufferedGraphic bgCanvas;

        public ToolBarRenderer(IRenderingNativeControl native)
            : base(native)
        {
            this.bgCanvas = new BufferedGraphic(this.Draw, base.Refresh, native.DisposeImage, native.IsDisplayed, BufferedGraphicRequiredThreadType.RenderingThread);
            this.OnResize();
            this.HookMouse(native);
        }

        public List<ToolBarRendererBaseItem> Items { get; } = new List<ToolBarRendererBaseItem>();

        public NativeThickness Padding;

        public T AddItem<T>(T item)
            where T : ToolBarRendererBaseItem
        {
            this.Items.Add(item);
            item.parentToolbar = this;
            this.BGisDirty();
            return item;
        }

        /// <summary>Marks the toolbar for redrawing (items changed).</summary>
        public void BGisDirty() => this.bgCanvas.IsDirty = true;

        /// <summary>A point of the toolbar in screen coordinates (the stand-in window sits at its position).</summary>
        public Point PointToScreen(int x, int y) => new Point(x, y);

        public override void OnResize()
        {
            this.bgCanvas.Resize(this.Bounds.Width, this.Bounds.Height);
            this.BGisDirty();
        }

        public override nint Render() => this.bgCanvas.CurrentImage;

        public override void Dispose() => this.bgCanvas.Dispose();

        protected virtual void Draw(Graphics graphics)
        {
            var theme = Application.Instance.Themes.SelectedTheme;
            graphics.Clear(theme.MiddleBackColor);
            int left = (int)this.Padding.Left, right = this.Bounds.Width - (int)this.Padding.Right, top = (int)this.Padding.Top;
            foreach (var item in this.Items.Where(i => i.Visible).ToList())
            {
                item.CalcClientRectangle(left, top, graphics);
                int width = item.ClientRectangle.Width;
                if (item.HorizontalAligment == ToolBarRendererBaseItemHorizontalAligment.Right)
                    item.ClientRectangle.X = right -= width + item.Padding;
                else
                    left += width + item.Padding;
                item.Draw(graphics, item.ClientRectangle, Resources.Fonts.Regular9F, theme.PrimaryTextColor);
            }
        }
    }
}
