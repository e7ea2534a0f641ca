/*
 * Backs a custom sessions manager screen. It keeps a bindable list of session assignments and a
 * flag saying whether any session template exists. Its table commands open the
 * CustomSessionsEditScreen or CustomSessionsAssignScreen plugins, each with a title, an argument
 * and a callback, and the callbacks write into Core.Instance.CustomSessions. The model's list
 * follows the core through the Assignments.Updated handler, which adds or removes the affected
 * item, while the sessions Updated handler recomputes the flag. The parameterless EditAssignment
 * loads the initial snapshot, and Dispose detaches both core events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Commands;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace CustomSessionsManagerScreen
{
	internal class CustomSessionsManagerModel : BindableEntity, IDisposable
	{
		/// <summary>
		/// Bound to the table as items; replaced wholesale by the parameterless EditAssignment,
		/// then changed in place by the lifecycle handler.
		/// </summary>
		private ObservableCollection<CustomSessionsAssignment> assignments;
		private bool isAssigningAllowed;
		private ICommand createAssignmentCommand;
		private ICommand createTemplateCommand;
		private ICommand editTemplateCommand;
		private ICommand setActiveCommand;
		private ICommand editAssignmentCommand;
		private ICommand cloneAssignmentCommand;
		private ICommand deleteAssignmentCommand;

		[Bindable("items")]
		public ObservableCollection<CustomSessionsAssignment> Assignments {
			get => assignments;
			// Compared by reference, so each new collection from a snapshot load notifies the view
			// even when its items are the same.
			set => SetValue(ref assignments, value, BindKeys.commonReferenceComparer);
		}
		[Bindable("isAssigningAllowed")]
		public bool IsAssigningAllowed { 
			get => isAssigningAllowed;
			set => SetValue(ref isAssigningAllowed, value);
		}
		[Bindable("assignCommand")]
		private ICommand CreateAssignmentCommand { 
			get => createAssignmentCommand;
			set => SetValue(ref createAssignmentCommand, value);
		}
		[Bindable("createTemplatesCommand")]
		private ICommand CreateTemplateCommand {
			get => createTemplateCommand;
			set => SetValue(ref createTemplateCommand, value);
		}
		[Bindable("editTemplateCommand")]
		private ICommand EditTemplateCommand {
			get => editTemplateCommand;
			set => SetValue(ref editTemplateCommand, value);
		}
		[Bindable("setActiveCommand")]
		private ICommand SetActiveCommand {
			get => setActiveCommand;
			set => SetValue(ref setActiveCommand, value);
		}
		[Bindable("editCommand")]
		private ICommand EditAssignmentCommand {
			get => editAssignmentCommand;
			set => SetValue(ref editAssignmentCommand, value);
		}
		[Bindable("cloneCommand")]
		private ICommand CloneAssignmentCommand {
			get => cloneAssignmentCommand;
			set => SetValue(ref cloneAssignmentCommand, value);
		}
		[Bindable("deleteCommand")]
		private ICommand DeleteAssignmentCommand {
			get => deleteAssignmentCommand;
			set => SetValue(ref deleteAssignmentCommand, value);
		}

		/// <summary>
		/// Each command wraps a one-argument handler, while the core events are wired to the
		/// two-argument overloads; those subscriptions keep this model reachable from the core
		/// singleton until Dispose runs.
		/// </summary>
		public CustomSessionsManagerModel()
		{
			CreateAssignmentCommand = new BindingCommand(CreateAssignment);
			CreateTemplateCommand = new BindingCommand(CreateTemplate);
			EditTemplateCommand = new BindingCommand(EditTemplate);
			SetActiveCommand = new BindingCommand(ToggleIsActive);
			EditAssignmentCommand = new BindingCommand(EditAssignment);
			CloneAssignmentCommand = new BindingCommand(CloneAssignment);
			DeleteAssignmentCommand = new BindingCommand(DeleteAssignment);

			// Starts empty so the lifecycle handler has a list to add to before the first snapshot
			// load.
			Assignments = new ObservableCollection<CustomSessionsAssignment>();

			Core.Instance.CustomSessions.Updated += CreateTemplate;
			Core.Instance.CustomSessions.Assignments.Updated += EditTemplate;
		}

		/// <summary>
		/// Copies the core assignments into a new collection, so later core changes reach the table
		/// only through the lifecycle handler; assigning is allowed once at least one template
		/// exists, and with none the flag is false.
		/// </summary>
		public void EditAssignment()
		{
			Assignments = new ObservableCollection<CustomSessionsAssignment>(Core.Instance.CustomSessions.Assignments);
			IsAssigningAllowed = Core.Instance.CustomSessions.Any();
		}

		/// <summary>
		/// Must detach the same method groups the constructor attached, or the handlers stay on the
		/// core singleton.
		/// </summary>
		public void Dispose()
		{
			Core.Instance.CustomSessions.Updated -= CreateTemplate;
			Core.Instance.CustomSessions.Assignments.Updated -= EditTemplate;
		}

		private void CreateTemplate(object e)
		{
			// The edit screen receives a placeholder container, and its callback hands the
			// confirmed result to CustomSessions.Add without touching this model directly.
			Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
			{
				Name = "CustomSessionsEditScreen",
				Parameters = new PluginParameters()
					.Add(PluginParametersKeys.TITLE, loc._("Create Custom Session Template"))
					.Add(PluginParametersKeys.ARG, new CustomSessionsContainer("New Template", null, null, null))
					.Add(PluginParametersKeys.CALLBACK, new Action<CustomSessionsContainer>(new Action<CustomSessionsContainer>(Core.Instance.CustomSessions.Add))),
			});
		}

		private void EditTemplate(object e)
		{
			// Any argument that is not a template container ends the command.
			if (e is not CustomSessionsContainer container)
				return;
				
			// The callback captures the original container's Id, so the returned item replaces the
			// template stored under that Id.
			Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
			{
				Name = "CustomSessionsEditScreen",
				Parameters = new PluginParameters()
					.Add(PluginParametersKeys.TITLE, loc._("Edit Custom Session Template"))
					.Add(PluginParametersKeys.ARG, container)
					.Add(PluginParametersKeys.CALLBACK, new Action<CustomSessionsContainer>((item) => Core.Instance.CustomSessions.Edit(container.Id, item))),
			});
		}

		private void ToggleIsActive(object e)
		{
			if (e is not TableCommandParameters parameters)
				return;
			// Takes the assignment from the clicked row's data object rather than from Arg, unlike
			// the other row commands; a missing row ends the command.
			if (parameters.Row?.item.DataObject is not CustomSessionsAssignment assignment)
				return;
			// Flips the flag on the row's own instance first, then passes it to Edit under its
			// UniqueId to push the change to the core.
			assignment.IsActive = !assignment.IsActive;
			Core.Instance.CustomSessions.Assignments.Edit(assignment.UniqueId, assignment);
		}

		private void CreateAssignment(object e)
		{
			Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
			{
				Name = "CustomSessionsAssignScreen",
				Parameters = new PluginParameters()
					.Add(PluginParametersKeys.TITLE, loc._("Create Template Assignment"))
					.Add(PluginParametersKeys.ARG, new CustomSessionsAssignment(Core.Instance.CustomSessions.FirstOrDefault()?.Id, null, null, null))
					.Add(PluginParametersKeys.CALLBACK, new Action<CustomSessionsAssignment>((item) => Core.Instance.CustomSessions.Assignments.Add(item))),
			});
		}

		private void EditAssignment(object e)
		{
			if (e is not TableCommandParameters parameters)
				return;
			
			if (parameters.Arg is not CustomSessionsAssignment assignment)
				return;

			// HandleData supplies the title, the assignment itself and an edit callback keyed by
			// its UniqueId.
			Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
			{
				Name = "CustomSessionsAssignScreen",
				Parameters = HandleData(assignment)
			});
		}

		private void CloneAssignment(object e)
		{
			if (e is not TableCommandParameters parameters)
				return;
			
			if (parameters.Arg is not CustomSessionsAssignment assignment)
				return;

			// A new assignment built from the chosen one is passed, so the screen does not edit
			// the row's instance.
			Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
			{
				Name = "CustomSessionsAssignScreen",
				Parameters = new PluginParameters()
					.Add(PluginParametersKeys.TITLE, loc._("Create Template Assignment"))
					.Add(PluginParametersKeys.ARG, new CustomSessionsAssignment(assignment))
					.Add(PluginParametersKeys.CALLBACK, new Action<CustomSessionsAssignment>((item) =>
					{
						// An item equal to an existing assignment is refused by throwing, and
						// nothing is added; equality is whatever CustomSessionsAssignment.Equals
						// defines.
						if (Core.Instance.CustomSessions.Assignments.Any(a => a.Equals(item)))
							throw new Exception(loc._("Template with the same name already exists!"));
						Core.Instance.CustomSessions.Assignments.Add(item);
					}))
			});
		}

		private void DeleteAssignment(object e)
		{
			if (e is not TableCommandParameters parameters)
				return;
			
			if (parameters.Arg is not CustomSessionsAssignment assignment)
				return;

			// Deletion by UniqueId happens only when the user answers Yes; any other answer leaves
			// the assignment in place.
			Application.Instance.Notifications.ShowConfirmation("Are you sure you want to delete manual volume session assigment?", result => {
				if (result != MessageBoxResult.Yes)
					return;
				Core.Instance.CustomSessions.Assignments.Delete(assignment.UniqueId);
			});
		}

		private void CreateTemplate(object e, CustomSessionEventArgs y)
		{
			// Runs on each template change and re-reads whether any template exists; for example,
			// deleting the last template sets the flag to false.
			IsAssigningAllowed = Core.Instance.CustomSessions.Any();
		}

		private void EditTemplate(object e, CustomSessionEventArgs y)
		{
			// Only Added and Removed lifecycles change the list; Remove finds its target through
			// the item's equality with list entries.
			if (y.Lifecycle == EntityLifecycle.Added)
				Assignments.Add(y.Assignment);
			if (y.Lifecycle == EntityLifecycle.Removed)
				Assignments.Remove(y.Assignment);
		}

		/// <summary>
		/// A non-assignment argument yields empty parameters, so the screen opens with no title,
		/// argument or callback.
		/// </summary>
		internal PluginParameters HandleData(object e)
		{
			if (e is not CustomSessionsAssignment assignment)
				return new PluginParameters();

			return new PluginParameters()
				.Add(PluginParametersKeys.TITLE, loc._("Edit Template Assignment"))
				.Add(PluginParametersKeys.ARG, assignment)
				.Add(PluginParametersKeys.CALLBACK, new Action<CustomSessionsAssignment>((item) => Core.Instance.CustomSessions.Assignments.Edit(assignment.UniqueId, item)));
		}
	}
}
