// Stand-in for the trading platform's API: the platform's workspaces: the one that its windows open in (the active one,
// named as the platform names a first workspace) and those that the run adds (their commands go to the host).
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
                {
                    if (this.workspaces.Count == 0)
                        this.workspaces.Add(new Workspace(this) { Name = "Workspace1", IsActive = true });
                    return this.workspaces.ToArray();
                }
            }
        }

        public Workspace ActiveWorkspace => this.Workspaces.FirstOrDefault(w => w.IsActive);

        public Workspace AddWorkspace(string name)
        {
            var workspace = new Workspace(this) { Name = name };
            lock (this.workspaces)
                this.workspaces.Add(workspace);
            return workspace;
        }
    }
}
