// Stand-in for the trading platform's API: the user's workspaces (the run adds them; the workspace commands go to the host)
// and the active one.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public sealed partial class Application
    {
        private readonly List<Workspace> workspaces = new List<Workspace>();

        public Workspace[] Workspaces
        {
            get
            {
                lock (this.workspaces)
                    return this.workspaces.ToArray();
            }
        }

        public Workspace ActiveWorkspace => this.Workspaces.FirstOrDefault(w => w.IsActive);

        /// <summary>Adds a workspace; the first one added is the active one.</summary>
        public Workspace AddWorkspace(string name)
        {
            var workspace = new Workspace { Name = name };
            lock (this.workspaces)
            {
                workspace.IsActive = this.workspaces.Count == 0;
                this.workspaces.Add(workspace);
            }
            return workspace;
        }
    }
}
