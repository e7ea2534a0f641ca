/*
 * Holds an id and display name set once at construction, plus optional callbacks that read and set
 * a visibility flag; MenuBar uses these to build and apply menu entries.
 */
using System;

namespace ControlCenter
{
    class MenuState
    {
        private Func<bool> GetVisible;
        private Action<bool> SetVisible;
        private string id;
        private string name;

        public Func<bool> GetVisibleState { get => GetVisible; set => GetVisible = value; }
        public Action<bool> SetVisibility { get => SetVisible; set => SetVisible = value; }
        public MenuState(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get => id; private set => id = value; }
        public string Name { get => name; private set => name = value; }
    }
}
