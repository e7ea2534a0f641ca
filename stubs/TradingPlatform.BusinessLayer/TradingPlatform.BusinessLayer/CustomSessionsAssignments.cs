// Stand-in for the trading platform's API: the assignments of custom sessions templates (added, changed by unique id,
// deleted); each change is told through Updated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class CustomSessionsAssignments : IEnumerable<CustomSessionsAssignment>
    {
        private readonly List<CustomSessionsAssignment> assignments = new List<CustomSessionsAssignment>();

        public event EventHandler<CustomSessionEventArgs> Updated;

        public void Add(CustomSessionsAssignment assignment)
        {
            lock (this.assignments)
                this.assignments.Add(assignment);
            this.Updated?.Invoke(this, new CustomSessionEventArgs { Lifecycle = EntityLifecycle.Added, Assignment = assignment });
        }

        /// <summary>The assignment of that unique id takes the edited one's place (it keeps the unique id).</summary>
        public void Edit(string uniqueId, CustomSessionsAssignment assignment)
        {
            lock (this.assignments)
            {
                int index = this.assignments.FindIndex(a => a.UniqueId == uniqueId);
                if (index < 0)
                    return;
                assignment.UniqueId = uniqueId;
                this.assignments[index] = assignment;
            }
            this.Updated?.Invoke(this, new CustomSessionEventArgs { Lifecycle = EntityLifecycle.Changed, Assignment = assignment });
        }

        public void Delete(string uniqueId)
        {
            CustomSessionsAssignment assignment;
            lock (this.assignments)
            {
                assignment = this.assignments.FirstOrDefault(a => a.UniqueId == uniqueId);
                if (assignment == null)
                    return;
                this.assignments.Remove(assignment);
            }
            this.Updated?.Invoke(this, new CustomSessionEventArgs { Lifecycle = EntityLifecycle.Removed, Assignment = assignment });
        }

        public IEnumerator<CustomSessionsAssignment> GetEnumerator()
        {
            lock (this.assignments)
                return this.assignments.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
    }
}
