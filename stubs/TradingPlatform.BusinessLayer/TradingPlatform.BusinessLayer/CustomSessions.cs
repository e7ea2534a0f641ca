// Stand-in for the trading platform's API: the user's custom sessions templates (added, changed by id, deleted with
// their assignments) and their assignments; each change is told through Updated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class CustomSessions : IEnumerable<CustomSessionsContainer>
    {
        private readonly List<CustomSessionsContainer> containers = new List<CustomSessionsContainer>();

        public CustomSessionsAssignments Assignments { get; } = new CustomSessionsAssignments();

        public event EventHandler<CustomSessionEventArgs> Updated;

        public CustomSessionsContainer this[string id] => this.FirstOrDefault(c => c.Id == id);

        public void Add(CustomSessionsContainer container)
        {
            lock (this.containers)
                this.containers.Add(container);
            this.Updated?.Invoke(this, new CustomSessionEventArgs { Lifecycle = EntityLifecycle.Added, Container = container });
        }

        /// <summary>The template of that id takes the edited one's content (it keeps its id).</summary>
        public void Edit(string id, CustomSessionsContainer container)
        {
            lock (this.containers)
            {
                int index = this.containers.FindIndex(c => c.Id == id);
                if (index < 0)
                    return;
                container.Id = id;
                this.containers[index] = container;
            }
            this.Updated?.Invoke(this, new CustomSessionEventArgs { Lifecycle = EntityLifecycle.Changed, Container = container });
        }

        public void Delete(string id)
        {
            CustomSessionsContainer container;
            lock (this.containers)
            {
                container = this.containers.FirstOrDefault(c => c.Id == id);
                if (container == null)
                    return;
                this.containers.Remove(container);
            }
            foreach (var assignment in this.Assignments.Where(a => a.CustomSessionsContainerId == id).ToList())
                this.Assignments.Delete(assignment.UniqueId);
            this.Updated?.Invoke(this, new CustomSessionEventArgs { Lifecycle = EntityLifecycle.Deleted, Container = container });
        }

        public IEnumerator<CustomSessionsContainer> GetEnumerator()
        {
            lock (this.containers)
                return this.containers.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
    }
}
