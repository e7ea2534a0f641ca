using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.GDI.Tree;

namespace ScriptsLookupPlugin
{
    /// <summary>
    /// The other part of the scripts picker, which its first part calls: the Recent list that a pick adds to, the removal
    /// of a script from Favorites or Recent, and opening a script in the platform's script editor.
    /// </summary>
    public abstract partial class ScriptsLookupPlugin<TScript>
    {
        /// <summary>The script picked goes first in Recent (once), which keeps the latest c_MaxRecentScriptInfos.</summary>
        private void UpdateLookupLists()
        {
            if (!(this.tree.SelectedNode?.Tag is TScript script))
                return;

            RecentScriptKeys.Remove(script.Key);
            RecentScriptKeys.Insert(0, script.Key);
            if (RecentScriptKeys.Count > c_MaxRecentScriptInfos)
                RecentScriptKeys.RemoveRange(c_MaxRecentScriptInfos, RecentScriptKeys.Count - c_MaxRecentScriptInfos);
        }

        /// <summary>Removes the script of the item's node from the list and its node from the group; an emptied group hides.</summary>
        private void RemoveFromGroup(NativeMenuItem item, List<ScriptKey> keys, string groupName)
        {
            if (!(item.Tag is TreeNode node) || !(node.Tag is TScript script))
                return;

            keys.Remove(script.Key);
            var groupNode = this.tree.Nodes.FindByTagValue(groupName);
            if (groupNode is null)
                return;

            this.tree.SuspendDrawing = true;
            var scriptNode = groupNode.Nodes.FirstOrDefault(n => n.Tag is TScript s && s.Key.Equals(script.Key));
            if (scriptNode != null)
                groupNode.Nodes.Remove(scriptNode);
            groupNode.Visible = keys.Any();
            this.tree.SuspendDrawing = false;
            this.tree.RedrawBuffer();
        }

        /// <summary>Asks the platform to open the script of the item's node in its script editor.</summary>
        private void OpenIndicatorInScriptEditor(NativeMenuItem item)
        {
            if (item.Tag is TreeNode node && node.Tag is TScript script)
                Application.Instance.SendCommand(new ApplicationCommandOpenInScriptEditor(script));
        }
    }
}
