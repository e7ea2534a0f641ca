/*
 * Animates progress through a list of steps on a background task and drives the page through
 * htmlBindable. Run first resets and labels every step. It then handles each step in turn: it
 * shows the step's text with an extra value appended, ticks progress up by an even share, and then
 * marks the step finished. It stops on cancel or when the step's ID equals ErrorId. Call Reset
 * before reusing the object, because it zeroes progress and clears the cancel, completion and
 * error state.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using _ = b.g;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.BusinessLayer;

namespace BackupWizard
{
	internal sealed class StepProgress
	{
		public event EventHandler Completed;
		public event EventHandler Failed;
		public bool IsCompleted => isCompleted == true;
		public string ErrorId { get; set; }
		private const string StatusId = "status";
		private const string StatusTextId = "status:text";
		private const string PercentSign = "%";
		private const string DoneClass = "done";
		private const string ErrorClass = "error";
		private const string LeftClass = "left";
		private const string RightClass = "right";
		private volatile bool isCompleted = false;
		private volatile bool isCancelled = false;

		private int CurrentProgress
		{
			get => progress;
			set
			{
				progress = value;
				// Every tick pushes two updates: a style built from the value, and the value as
				// text.
				htmlBindable.UpdateHtml(parentId + _.쒏(), HtmlAction.SetStyle, _.쒥() + $"{progress}" + _.쒀());
				htmlBindable.UpdateHtml(parentId + _.쒍(), HtmlAction.SetText, $"{progress}" + _.쒀());
			}
		}
		private int progress = 0;
		private bool isFirstHalf = false;
		private readonly List<ProgressStep> steps;
		private readonly string parentId;
		private readonly IHtmlBindable htmlBindable;
		private readonly Random random;
		public StepProgress(string parent, IHtmlBindable bindable, List<ProgressStep> stepList) 
		{
			random = new Random();
			steps = stepList;
			parentId = parent;
			htmlBindable = bindable;
			Completed += delegate { };
			Failed += delegate { };
		}
		public void Cancel() => isCancelled = true;
		public void Reset() 
		{
			CurrentProgress = 0;
			isCancelled = false;
			ErrorId = string.Empty;
			isCompleted = false;

			foreach (var step in steps)
			{
				htmlBindable.UpdateHtml($"{parentId}{_.쑽()}{step.ID}", HtmlAction.RemoveClass, _.쓈());
			}
		}
		/// <summary>
		/// Because this is async void, the caller gets nothing to await, and Completed or Failed
		/// fire on the thread-pool thread that runs Run.
		/// </summary>
		public async void Start() => await Task.Run(Run);
		private void AdvanceStep()
		{
			// This is integer division: with 3 steps each step gets 33 ticks, so progress ends at
			// 99 rather than 100. Run only calls this inside its step loop, so an empty list never
			// reaches it.
			var stepCount = 100 / steps.Count;
			for (int i = 0; i < stepCount; i++)
			{
				// Each tick blocks the worker thread for 20 to 39 ms.
				Task.Delay(random.Next(20, 40)).Wait();
				CurrentProgress++;
				UpdateStatusSide(progress < 50);
			}
		}
		private void UpdateStatusSide(bool firstHalf)
		{
			// Sends HTML only when the side changes. For example, at progress 49 nothing is sent,
			// and at 50 the two classes swap once.
			if(isFirstHalf == firstHalf)
				return;
			if (firstHalf)
			{
				htmlBindable.UpdateHtml(parentId + _.쒍(), HtmlAction.AddClass, _.쓛());
				htmlBindable.UpdateHtml(parentId + _.쒍(), HtmlAction.RemoveClass, _.쓸());
			}
			else
			{
				htmlBindable.UpdateHtml(parentId + _.쒍(), HtmlAction.AddClass, _.쓸());
				htmlBindable.UpdateHtml(parentId + _.쒍(), HtmlAction.RemoveClass, _.쓛());
			}
			isFirstHalf = firstHalf;
		}
		private void Run()
		{
			foreach (var step in steps)
			{
				htmlBindable.UpdateHtml(parentId + _.쑽() + step.ID, HtmlAction.RemoveClass, _.쓈());
				htmlBindable.UpdateHtml(parentId + _.쑽() + step.ID, HtmlAction.SetText, loc._(step.Text, default, _.쒄()));
			}
			foreach (var current in steps)
			{
				htmlBindable.UpdateHtml(parentId + _.쑽() + current.ID, HtmlAction.SetText, loc._(current.Text, default, _.쒄()) + _.쒓());
				AdvanceStep();
				htmlBindable.UpdateHtml(parentId + _.쑽() + current.ID, HtmlAction.AddClass, _.쓈());
				htmlBindable.UpdateHtml(parentId + _.쑽() + current.ID, HtmlAction.SetText, loc._(current.Text, default, _.쒄()));
				// Cancel is only checked between steps, so the current step finishes first, and a
				// cancelled run raises neither event.
				if (isCancelled)
					return;
				// The failing step still advances and gets its finished class before the error
				// class is added.
				if (current.ID == ErrorId)
				{
					htmlBindable.UpdateHtml(parentId + _.쑽() + current.ID, HtmlAction.AddClass, _.쒦());
					Failed(this, new EventArgs());
					return;
				}
			}
			if(isCancelled == false)
			{
				isCompleted = true;
				Completed(this, new EventArgs());
			}
		}
	}
}
