/*
 * Base for page wizards: it stores the binding and parent element for subclasses and raises
 * OnClosing. OnClosing starts with an empty handler, so NotifyClosing never invokes a null
 * delegate.
 */
using System;
using TradingPlatform.PresentationLayer.Plugins;

namespace BackupManagerPlugin
{
	internal abstract class Wizard : ILocalizable
	{
		protected IHtmlBindable bindedObject;
		protected string parentID;
		public event EventHandler OnClosing;
		public Wizard() => this.OnClosing += (sender, e) => { };
		protected Wizard(IHtmlBindable bindedObject, string parentID) : this()
		{
			this.bindedObject = bindedObject;
			this.parentID = parentID;
		}
		protected void NotifyClosing()
		{
			this.OnClosing.Invoke(this, new EventArgs());
		}
		public abstract void Start();
		public abstract void Localize();
	}
}
