/*
 * Shows start, stop, pause and resume buttons for an optimization run and keeps their visibility
 * in step with one EnvironmentRunner's state. Assigning OptimizationManager moves the StateChanged
 * subscription to the new runner and repopulates, which sets the buttons from the runner's current
 * state while the panel is visible. Stop, pause and resume call the runner directly. Start only
 * raises StartRequested, so whoever subscribes must begin the run.
 */
using System;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace BacktestOptimizePanel.Controllers
{
	internal sealed class OptimizationControlsViewController : ViewController
	{
		/// <summary>
		/// Raised by the start button; this controller starts nothing itself.
		/// </summary>
		public event Action StartRequested;

		public EnvironmentRunner OptimizationManager
		{
			get
			{
				return this.optimizationManager;
			}
			set
			{
				// There is no equality check, so assigning the same runner detaches and
				// reattaches, leaving one subscription. Assigning null only detaches.
				if (this.optimizationManager != null)
				{
					this.optimizationManager.StateChanged -= this.OptimizationManager_StateChanged;
				}
				this.optimizationManager = value;
				if (this.optimizationManager != null)
				{
					this.optimizationManager.StateChanged += this.OptimizationManager_StateChanged;
				}
				base.Populate();
			}
		}

		public OptimizationControlsViewController(IHtmlBindable bindedObject) : base(bindedObject, string.Empty)
		{
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();
			this.startButton = new ButtonViewController(base.BindedObject, UiStrings.OptimizationStartButtonId());
			this.startButton.Initialize();
			this.startButton.Click += this.StartButton_Click;
			this.stopButton = new ButtonViewController(base.BindedObject, UiStrings.OptimizationStopButtonId());
			this.stopButton.Initialize();
			this.stopButton.Click += this.StopButton_Click;
			this.pauseButton = new ButtonViewController(base.BindedObject, UiStrings.OptimizationPauseButtonId());
			this.pauseButton.Initialize();
			this.pauseButton.Click += this.PauseButton_Click;
			this.resumeButton = new ButtonViewController(base.BindedObject, UiStrings.OptimizationResumeButtonId());
			this.resumeButton.Initialize();
			this.resumeButton.Click += this.ResumeButton_Click;
		}

		protected override void OnPopulate()
		{
			base.OnPopulate();
			this.startButton.Populate();
			this.stopButton.Populate();
			this.pauseButton.Populate();
			this.resumeButton.Populate();
			bool visible = base.Visible;
			// Buttons are refreshed only while visible and with a runner. Otherwise they keep
			// their previous visibility until UpdateVisibility or a state event.
			if (visible && OptimizationManager != null)
			{
				this.UpdateButtons(OptimizationManager.State);
			}
		}

		protected override void UpdateVisibility()
		{
			base.UpdateVisibility();
			if (base.Visible)
			{
				if (OptimizationManager != null)
				{
					this.UpdateButtons(OptimizationManager.State);
				}
			}
			else
			{
				// A hidden panel hides every button, regardless of the runner's state.
				this.startButton.Visible = false;
				this.stopButton.Visible = false;
				this.pauseButton.Visible = false;
				this.resumeButton.Visible = false;
			}
		}

		public override void Dispose()
		{
			// Clearing the property detaches from the runner before the buttons are disposed, so
			// later state events do not reach them.
			this.OptimizationManager = null;
			this.startButton.Dispose();
			this.startButton.Click -= this.StartButton_Click;
			this.stopButton.Dispose();
			this.stopButton.Click -= this.StopButton_Click;
			this.pauseButton.Dispose();
			this.pauseButton.Click -= this.PauseButton_Click;
			this.resumeButton.Dispose();
			this.resumeButton.Click -= this.ResumeButton_Click;
			base.Dispose();
		}

		/// <summary>
		/// Idle shows start only, Processing shows stop and pause, and OptimizationPaused shows
		/// stop and resume. Any other state leaves the buttons as they were.
		/// </summary>
		private void UpdateButtons(OptimizationState state)
		{
			if (state != OptimizationState.Idle)
			{
				if (state != OptimizationState.Processing)
				{
					if (state == OptimizationState.OptimizationPaused)
					{
						this.startButton.Visible = false;
						this.stopButton.Visible = true;
						this.pauseButton.Visible = false;
						this.resumeButton.Visible = true;
					}
				}
				else
				{
					this.startButton.Visible = false;
					this.stopButton.Visible = true;
					this.pauseButton.Visible = true;
					this.resumeButton.Visible = false;
				}
			}
			else
			{
				this.startButton.Visible = true;
				this.stopButton.Visible = false;
				this.pauseButton.Visible = false;
				this.resumeButton.Visible = false;
			}
		}

		private void OptimizationManager_StateChanged(OptimizationState state)
		{
			// State events are applied only while visible; UpdateVisibility refreshes the buttons
			// from the manager's state when the panel is shown again.
			if (base.Visible)
			{
				this.UpdateButtons(state);
			}
		}

		private void StartButton_Click(object sender, EventArgs e)
		{
			// The event is copied to a local before the null check, so a handler removed between
			// the check and the call cannot cause a null invocation.
			Action action = this.StartRequested;
			if (action != null)
			{
				action.Invoke();
			}
		}

		private void StopButton_Click(object sender, EventArgs e)
		{
			this.OptimizationManager?.AbortBacktesting();
		}

		private void PauseButton_Click(object sender, EventArgs e)
		{
			this.OptimizationManager?.PauseOptimization();
		}

		private void ResumeButton_Click(object sender, EventArgs e)
		{
			this.OptimizationManager?.ContiueOptimization();
		}

		private EnvironmentRunner optimizationManager;

		private ButtonViewController startButton;

		private ButtonViewController stopButton;

		private ButtonViewController pauseButton;

		private ButtonViewController resumeButton;
	}
}
