using System.Reflection;

[assembly: AssemblyVersion(ListItemCreatorPlugin.Version.VERSION)]
