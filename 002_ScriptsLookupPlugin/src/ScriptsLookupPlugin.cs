/*
 * Base for lookup windows that list scripts as a folder tree split into system-defined and
 * user-defined branches, with Favorites and Recent groups added alongside. Subclasses supply the
 * scripts, the two group captions and, optionally, the filter rule. PopulateScripts first counts
 * last folder names to detect names shared between scripts, then places each visible, matching
 * script through PopulateScriptTreeNode and appends the two key-list groups. The favorite and
 * recent key lists are static, so every window of the same script type shares them; the
 * right-click menu edits them and hides the emptied group node.
 */
using App.Localization;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Abstractions;
using TradingPlatform.PresentationLayer.Renderers.GDI.Tree;
using TradingPlatform.BusinessLayer;

namespace ScriptsLookupPlugin
{
    public abstract partial class ScriptsLookupPlugin<TScript> : ModulesLookupPlugin<TScript> where TScript : ScriptInfo
    {
        #region Private Constants

        private const string c_FavoriteNode = "Favorites";
        private const string c_RecentNode = "Recent";
        private const int c_MaxRecentScriptInfos = 10;

        #endregion

        #region Additional Variables

        /// <summary>
        /// Static fields of a generic class exist once per closed type, so all lookups for the same
        /// TScript see one list; entries are matched to scripts by key equality.
        /// </summary>
        protected static List<ScriptKey> RecentScriptKeys = new List<ScriptKey>();
        protected static List<ScriptKey> FavoriteScriptKeys = new List<ScriptKey>();

        #endregion

        #region Properties

        protected abstract string RecentNodeName { get; }
        protected abstract string FavoriteNodeName { get; }
        protected abstract IEnumerable<TScript> Source { get; }

        #endregion

        #region Overrides

        public override void Initialize()
        {
            base.Initialize();
            // Attached after base initialization so that right-clicks on node text can open the
            // context menu.
            tree.NodeAfterTextClicked += Tree_OnNodeAfterTextClicked;
        }

        protected override void PopulateScripts(string filterReq, CancellationToken token)
        {
            int count = 0;
            tree.SuspendDrawing = true;
            tree.Nodes.Clear();

            // Scripts are first split into these two roots by ScriptCreationType; a root may be
            // flattened away further down.
            var userIndicatorsTreeNode = new TreeNode(ScriptCreationType.UserDefined.GetDescription());
            var systemIndicatorsTreeNode = new TreeNode(ScriptCreationType.SystemDefined.GetDescription());
            var scriptNames = new Dictionary<string, int>();
            IEnumerable<TScript> customFiles = Source;

            if (token.IsCancellationRequested)
                return;

            // Scripts hidden by localization are dropped once and the result is materialized, so
            // both passes and the Favorites and Recent lookups work on the same array.
            customFiles = customFiles
                .Where(x => !loc.IsHidden(x.Name, null, StringTable.ScriptsContext())) // hide
                .ToArray();

            // The first pass counts how many scripts end in each last folder name, or in the
            // script name when there are no folders; a count above 1 marks a name shared between
            // scripts.
            foreach (var sc in customFiles)
            {
                if (token.IsCancellationRequested)
                    return;

                string scName = sc.Key.FoldersHierarchy.LastOrDefault() ?? sc.Name;

                if (scriptNames.TryGetValue(scName, out var c))
                    scriptNames[scName] = c + 1;
                else
                    scriptNames[scName] = 1;
            }

            foreach (var sc in customFiles)
            {
                if (token.IsCancellationRequested)
                    return;

                if (!string.IsNullOrEmpty(filterReq) && !IsValidScript(sc, filterReq))
                    continue;

                // Scripts whose first folder is the common folder stay out of the main tree, yet
                // they can still appear under Favorites or Recent, which search the full array.
                if (sc.Key.FoldersHierarchy.FirstOrDefault() == StringTable.CommonFolder())
                    continue;

                // Decides whether the last folder merges with the leaf. With folders ["Trend",
                // "MyMA"] and a unique name "MyMA", only a "Trend" folder is made and the leaf
                // sits in it. If another script also ends in "MyMA", or the names differ, the
                // "MyMA" folder is kept and the leaf goes inside it.
                var isNodeWithName = true;
                string scName = sc.Key.FoldersHierarchy.LastOrDefault();

                if (scName != sc.Name || (!string.IsNullOrEmpty(scName) && scriptNames.TryGetValue(scName, out int k) && k > 1))
                    isNodeWithName = false;

                PopulateScriptTreeNode(sc.ScriptCreationType == ScriptCreationType.SystemDefined
                    ? systemIndicatorsTreeNode
                    : userIndicatorsTreeNode, sc, isNodeWithName);

                // Counts only scripts placed in the main tree, not Favorites or Recent entries.
                count++;
            }

            // When only one branch has scripts, its children go straight to the tree root;
            // otherwise both branch nodes are added, even when both are empty.
            if (userIndicatorsTreeNode.Nodes.Any() && !systemIndicatorsTreeNode.Nodes.Any())
                tree.Nodes.AddRange(userIndicatorsTreeNode.Nodes);
            else if (!userIndicatorsTreeNode.Nodes.Any() && systemIndicatorsTreeNode.Nodes.Any())
                tree.Nodes.AddRange(systemIndicatorsTreeNode.Nodes);
            else
            {
                tree.Nodes.Add(systemIndicatorsTreeNode);
                tree.Nodes.Add(userIndicatorsTreeNode);
            }

            // Both groups are always added; their visibility depends on whether the key list is
            // non-empty, not on how many entries pass the filter.
            tree.Nodes.Add(PopulateFavoriteNode(filterReq, customFiles));
            tree.Nodes.Add(PopulateRecentNode(filterReq, customFiles));

            tree.RedrawBuffer();
            tree.SuspendDrawing = false;

            if (nativeControlTree != null)
                this.nativeControlTree.Visible = count > 0;

            UpdateItemsCount(count);
            tree.Nodes.Sort();
            userIndicatorsTreeNode.Nodes.Sort();
        }

        protected override void ApplySelection()
        {
            UpdateLookupLists();
            base.ApplySelection();
        }

        #endregion

        #region Private

        /// <summary>
        /// Builds the Favorites group in key-list order; keys whose script is not in the given
        /// array are skipped. The filter here is a case-insensitive substring test on Name,
        /// independent of IsValidScript.
        /// </summary>
        private TreeNode PopulateFavoriteNode(string filterReq, IEnumerable<TScript> scripts)
        {
            var favoriteTreeNode = new TreeNode(FavoriteNodeName)
            {
                Tag = StringTable.FavoritesGroup(),
                Visible = FavoriteScriptKeys.Any(),
                SortIndex = -20,
            };

            foreach (var key in FavoriteScriptKeys)
            {
                var s = scripts.FirstOrDefault(x => x.Key.Equals(key));

                if (s is null)
                    continue;

                if (!string.IsNullOrEmpty(filterReq) && !s.Name.ToLower().Contains(filterReq.ToLower()))
                    continue;

                favoriteTreeNode.Nodes.Add(new TreeNode(s.Name)
                {
                    Tag = s,
                });
            }

            return favoriteTreeNode;
        }

        private TreeNode PopulateRecentNode(string filterReq, IEnumerable<TScript> scripts)
        {
            // Built the same way as Favorites, over RecentScriptKeys; the recent group tag lets
            // the context menu and the clear action find this node.
            var recentTreeNode = new TreeNode(RecentNodeName)
            {
                Tag = StringTable.RecentGroup(),
                Visible = RecentScriptKeys.Any(),
                SortIndex = -10,
            };

            foreach (var key in RecentScriptKeys)
            {
                var s = scripts.FirstOrDefault(x => x.Key.Equals(key));

                if (s is null)
                    continue;

                if (!string.IsNullOrEmpty(filterReq) && !s.Name.ToLower().Contains(filterReq.ToLower()))
                    continue;

                recentTreeNode.Nodes.Add(new TreeNode(s.Name)
                {
                    Tag = s,
                });
            }

            return recentTreeNode;
        }

        private void Tree_OnNodeAfterTextClicked(object? sender, TreeNodeMouseEventArgs e)
        {
            var node = e.Node;

            // Only a single right-click on a node opens the menu.
            if (node == null || e.Clicks != 1 || e.Button != MouseButtons.Right)
                return;

            var parentNode = node;

            // Walks up to the top-level ancestor, whose tag identifies the Favorites or Recent
            // group at any node depth.
            while (parentNode.ParentNode != null)
                parentNode = parentNode.ParentNode;

            var menu = new NativeContextMenu();
            
            // Nodes under Favorites get a remove item instead of open-in-editor; nodes under
            // Recent get open-in-editor plus remove and clear items.
            if (parentNode.Tag?.ToString() == StringTable.FavoritesGroup())
                menu.Items.Add(PopulateContextMenu(node, FavoriteScriptKeys, StringTable.RemoveFromFavorites(), StringTable.FavoritesGroup()));
            else
                menu.Items.Add(PopulateContextMenu(node));

            if (parentNode.Tag?.ToString() == StringTable.RecentGroup())
            {
                menu.Items.Add(PopulateContextMenu(node, RecentScriptKeys, StringTable.RemoveFromRecent(), StringTable.RecentGroup()));
                menu.Items.Add(PopulateClearRecentContextMenu(node, RecentScriptKeys, StringTable.ClearRecent(), StringTable.RecentGroup()));
            }

            this.ShowContextMenu(menu);
        }

        /// <summary>
        /// The action hands the given key list and group name to RemoveFromGroup; the clicked node
        /// travels in Tag.
        /// </summary>
        private NativeMenuItem PopulateContextMenu(TreeNode node, List<ScriptKey> keys, string resourseString, string groupName)
        {
            return new NativeMenuItem()
            {
                Text = loc._(resourseString, null, StringTable.ScriptsContext()),
                Tag = node,
                Action = (item) => RemoveFromGroup(item, keys, groupName)
            };
        }

        private NativeMenuItem PopulateClearRecentContextMenu(TreeNode node, List<ScriptKey> keys, string resourseString, string groupName)
        {
            NativeMenuItem result = new NativeMenuItem()
            {
                Text = loc._(resourseString, null, StringTable.ScriptsContext()),
                Tag = node,
                Action = (item) =>
                {
                    // The shared key list is cleared first, so the entries stay gone on the next
                    // rebuild even when the group node is not found.
                    keys.Clear();
                    var groupNode = tree.Nodes.FindByTagValue(groupName);

                    if (groupNode is null)
                        return;

                    // The group node is emptied and hidden in place, without rebuilding the whole
                    // tree.
                    tree.SuspendDrawing = true;
                    groupNode.Nodes.Clear();
                    groupNode.Visible = false;
                    tree.SuspendDrawing = false;
                    tree.RedrawBuffer();
                }
            };
            return result;
        }

        private NativeMenuItem PopulateContextMenu(TreeNode node)
        {
            return new NativeMenuItem()
            {
                Text = loc._(StringTable.OpenInScriptEditor(), null, StringTable.ScriptsContext()),
                Tag = node,
                Action = OpenIndicatorInScriptEditor
            };
        }

        /// <summary>
        /// Finds or creates one folder node per hierarchy level beneath rootNode, then adds the
        /// leaf tagged with the script; withName drops the last level because the leaf itself
        /// carries that name.
        /// </summary>
        private void PopulateScriptTreeNode(TreeNode rootNode, TScript script, bool withName = false)
        {
            int lenght = script.Key.FoldersHierarchy.Length;

            if (withName)
                lenght--;

            for (int i = 0; i < lenght; i++)
            {
                string hierarchy = script.Key.FoldersHierarchy[i];
                // The predicate skips script leaves, so a folder is never matched to a script that
                // shares its text.
                var node = tree.FindNodeByText(rootNode, hierarchy, x => x.Tag is not TScript);

                if (node is null)
                {
                    var folderNode = new TreeNode(hierarchy);
                    rootNode.Nodes.Add(folderNode);
                    rootNode = folderNode;
                }
                else
                    rootNode = node;

            }

            rootNode.Nodes.Add(new TreeNode(script.Name)
            {
                Tag = script,
            });
        }

        /// <summary>
        /// Default filter is a case-insensitive substring test on Name; subclasses may override it
        /// to match other fields.
        /// </summary>
        protected virtual bool IsValidScript(TScript script, string filterReq)
        {
            return script.Name.Contains(filterReq, StringComparison.InvariantCultureIgnoreCase);
        }

        #endregion
    }
}
