using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers.GDI.Tree;
using TradingPlatform.PresentationLayer.Renderers.Table;
using Xunit;

namespace Program.Tests
{
    /// <summary>The presentation layer's renderers and services (folders 001, 042, 108), used as a panel uses them.</summary>
    public class PresentationTests
    {
        private static (Tree Tree, RenderingNativeControl Control, TreeNode Group) OpenTree()
        {
            var window = new NativeWindow(new PluginInfo { Name = "tree" }) { Size = new Size(240, 200) };
            var control = (RenderingNativeControl)window.CreateRenderingControl("tree");
            var tree = new Tree(control);
            var group = new TreeNode("Group") { NodeId = "group", CheckBoxVisible = true };
            group.Nodes.Add(new TreeNode("First") { NodeId = "first", CheckBoxVisible = true });
            group.Nodes.Add(new TreeNode("Second") { NodeId = "second", CheckBoxVisible = true });
            tree.Nodes.Add(group);
            tree.Layout();
            control.Size = new Size(240, 200);
            return (tree, control, group);
        }

        [Fact]
        public void TreeDrawsItsNodesAndSelectsTheClickedOne()
        {
            var (tree, control, group) = OpenTree();
            var image = control.GetImage();
            Assert.NotNull(image);
            var background = Application.Instance.Themes.SelectedTheme.SecondaryBackColor.ToArgb();
            Assert.Contains(Enumerable.Range(0, 3 * AbstractTree<TreeNode>.NODE_HEIGHT), y => Enumerable.Range(0, 200).Any(x => image.GetPixel(x, y).ToArgb() != background));

            int selections = 0;
            tree.SelectionChanged += (_, _) => selections++;
            var second = group.Nodes[1];
            var point = new Point(second.TextRectangle.X + 2, second.TextRectangle.Y + second.TextRectangle.Height / 2);
            control.RaiseMouseDown(new NativeMouseEventArgs(NativeMouseButtons.Left, 1, point.X, point.Y, 0));
            control.RaiseMouseUp(new NativeMouseEventArgs(NativeMouseButtons.Left, 1, point.X, point.Y, 0));

            Assert.Same(second, tree.SelectedNode);
            Assert.Equal(1, selections);
        }

        [Fact]
        public void TreeCheckingAllChildrenChecksTheirParent()
        {
            var (tree, _, group) = OpenTree();
            tree.SetNodeCheckState(group.Nodes[0], CheckState.Checked);
            Assert.Equal(CheckState.Indeterminate, group.CheckState);
            tree.SetNodeCheckState(group.Nodes[1], CheckState.Checked);
            Assert.Equal(CheckState.Checked, group.CheckState);
        }
    
        [Fact]
        public void TextBoxControllerShowsItsTextAndTakesTheUsersInput()
        {
            var browser = new NativeBrowser();
            var textBox = new TextBoxViewController(browser, "name");
            textBox.Initialize();
            textBox.Text = "first";
            Assert.Equal("first", browser["name_value"].Values["SetValueString"]);

            int changes = 0;
            textBox.OnTextChanged += () => changes++;
            Assert.True(browser.RaiseEvent("name_value", "change", "typed"));
            Assert.Equal("typed", textBox.Text);
            Assert.Equal(1, changes);

            textBox.Dispose();
            Assert.False(browser.RaiseEvent("name_value", "change", "again"));
            Assert.DoesNotContain(textBox, browser.ViewControllers);
        }
    }
}
