/*
 * Drives the backtest progress panel by binding child view controllers (progress bar, date labels,
 * speed slider, and report, pause, next-step and stop buttons) to elements of the bound HTML
 * object and mirroring one BacktestResult into them. Assigning CurrentBacktestResult moves the
 * Updated and StateChanged subscriptions to the new result and calls UpdateState, which sets
 * enabled flags, fills the date range and restyles the bar. Later Updated events refresh only the
 * percentage and the current date. The children are created in OnInitialize, so Initialize must
 * run before the result is assigned or the panel is populated or disposed. Slider positions 0 to 6
 * become speed requests through CreateSpeedRequest and turn back into positions through
 * GetSliderStep.
 */
using System;
using System.Drawing;
using EmulatorBasedHelper;
using EmulatorBasedHelper.CustomRequests;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace BacktestOptimizePanel.Controllers
{
	internal sealed class BacktestProgressViewController : ViewController
	{
		/// <summary>
		/// Assigning the same instance returns early, so handlers are never attached twice. The old
		/// result is detached before the field changes. Assigning null makes UpdateState disable
		/// every control and hide the interaction block.
		/// </summary>
		public BacktestResult CurrentBacktestResult
		{
			get
			{
				return this.currentBacktestResult;
			}
			set
			{
				if (this.currentBacktestResult == value)
				{
					return;
				}
				if (this.currentBacktestResult != null)
				{
					// Removing a freshly built Action works because delegate equality compares
					// target and method, so this removes the delegate that was added earlier.
					this.currentBacktestResult.Updated -= new Action(this.UpdateProgress);
					this.currentBacktestResult.StateChanged -= this.CurrentBacktestResult_StateChanged;
				}
				this.currentBacktestResult = value;
				this.UpdateState();
				if (this.currentBacktestResult != null)
				{
					this.currentBacktestResult.StateChanged += this.CurrentBacktestResult_StateChanged;
					this.currentBacktestResult.Updated += new Action(this.UpdateProgress);
				}
			}
		}

		/// <summary>
		/// The panel itself is given an empty element id; each child created in OnInitialize binds
		/// to its own id from UiStrings.
		/// </summary>
		public BacktestProgressViewController(IHtmlBindable bindedObject) : base(bindedObject, string.Empty)
		{
		}

		/// <summary>
		/// Detaching from the current result first stops its events from reaching the children that
		/// are disposed below.
		/// </summary>
		public override void Dispose()
		{
			if (this.currentBacktestResult != null)
			{
				this.currentBacktestResult.Updated -= new Action(this.UpdateProgress);
				this.currentBacktestResult.StateChanged -= this.CurrentBacktestResult_StateChanged;
			}
			this.progressBar.Dispose();
			this.fromLabel.Dispose();
			this.toLabel.Dispose();
			this.currentDateLabel.Dispose();
			this.reportButton.Dispose();
			this.reportButton.Click -= this.ReportButton_Click;
			this.speedSlider.Dispose();
			((ViewController)this.speedSlider).ValueChanged -= this.SpeedSlider_ValueChanged;
			this.pauseButton.Dispose();
			this.pauseButton.Click -= this.PauseButton_Click;
			this.nextStepButton.Dispose();
			this.nextStepButton.Click -= this.NextStepButton_Click;
			this.stopButton.Dispose();
			this.stopButton.Click -= this.StopButton_Click;
			base.Dispose();
		}

		/// <summary>
		/// Each child is created on the same bound object and initialized before its handler is
		/// attached.
		/// </summary>
		protected override void OnInitialize()
		{
			base.OnInitialize();
			this.progressBar = new ProgressBarViewController(base.BindedObject, UiStrings.ProgressBarId());
			this.progressBar.Initialize();
			this.fromLabel = new LabelViewController(base.BindedObject, UiStrings.FromLabelId());
			this.fromLabel.Initialize();
			this.toLabel = new LabelViewController(base.BindedObject, UiStrings.ToLabelId());
			this.toLabel.Initialize();
			this.currentDateLabel = new LabelViewController(base.BindedObject, UiStrings.CurrentDateLabelId());
			this.currentDateLabel.Initialize();
			this.reportButton = new ButtonViewController(base.BindedObject, UiStrings.ReportButtonId());
			this.reportButton.Initialize();
			this.reportButton.Click += this.ReportButton_Click;
			this.speedSlider = new SliderViewController(base.BindedObject, UiStrings.SpeedSliderId(), UiStrings.SpeedSliderContainerId());
			this.speedSlider.Initialize();
			// CreateSpeedRequest and GetSliderStep work with positions 0 to 6, and position 0
			// means DoNot, which pauses playback.
			this.speedSlider.StepsCount = 6UL;
			((ViewController)this.speedSlider).ValueChanged += this.SpeedSlider_ValueChanged;
			this.pauseButton = new ButtonViewController(base.BindedObject, UiStrings.BacktestPauseButtonId());
			this.pauseButton.Initialize();
			this.pauseButton.Click += this.PauseButton_Click;
			this.nextStepButton = new ButtonViewController(base.BindedObject, UiStrings.BacktestNextStepButtonId());
			this.nextStepButton.Initialize();
			this.nextStepButton.Click += this.NextStepButton_Click;
			this.stopButton = new ButtonViewController(base.BindedObject, UiStrings.BacktestStopButtonId());
			this.stopButton.Initialize();
			this.stopButton.Click += this.StopButton_Click;
		}

		/// <summary>
		/// UpdateState runs after every child is populated, so enabled flags and texts reflect the
		/// current result.
		/// </summary>
		protected override void OnPopulate()
		{
			base.OnPopulate();
			this.progressBar.Populate();
			this.fromLabel.Populate();
			this.toLabel.Populate();
			this.currentDateLabel.Populate();
			this.reportButton.Populate();
			this.speedSlider.Populate();
			this.pauseButton.Populate();
			this.nextStepButton.Populate();
			this.stopButton.Populate();
			this.UpdateState();
		}

		protected override void UpdateVisibility()
		{
			base.UpdateVisibility();
			// The slider's container element is shown or hidden here together with the panel's own
			// visibility.
			base.BindedObject.UpdateHtml(UiStrings.SpeedSliderContainerId(), base.Visible ? HtmlAction.Show : HtmlAction.Hide, UiStrings.HtmlDisplayValue());
		}

		private void UpdateState()
		{
			// With no result or no interaction, every control is disabled and the interaction
			// block is hidden. The date labels keep whatever text they last had.
			if (this.currentBacktestResult == null || this.currentBacktestResult.interaction == null)
			{
				this.speedSlider.Enabled = false;
				this.nextStepButton.Enabled = false;
				this.pauseButton.Enabled = false;
				this.stopButton.Enabled = false;
				this.reportButton.Enabled = false;
				base.BindedObject.UpdateHtml(UiStrings.InteractionBlockId(), HtmlAction.Hide, UiStrings.HtmlDisplayValue());
			}
			else
			{
				base.BindedObject.UpdateHtml(UiStrings.InteractionBlockId(), HtmlAction.Show, UiStrings.HtmlDisplayValue());
				this.reportButton.Enabled = true;
				// Environment bounds are stored in UTC and are converted to the selected time zone
				// before formatting, like the current date in UpdateProgress.
				this.fromLabel.Text = Core.Instance.TimeUtils.GetFormatedDateTime(Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(this.currentBacktestResult.backtestingEnvironment.From));
				this.toLabel.Text = Core.Instance.TimeUtils.GetFormatedDateTime(Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(this.currentBacktestResult.backtestingEnvironment.To));
				this.UpdateProgress();
				this.UpdateProgressBarStyle();
				// Without interaction options only the report button stays enabled, because there
				// is no speed or interactivity to drive the other controls.
				if (this.currentBacktestResult.interaction.bactestingIteractionOptions == null)
				{
					this.speedSlider.Enabled = false;
					this.nextStepButton.Enabled = false;
					this.pauseButton.Enabled = false;
					this.stopButton.Enabled = false;
				}
				else
				{
					this.speedSlider.Enabled = this.currentBacktestResult.interaction.bactestingIteractionOptions.IsInteractive;
					// Syncs the slider to the run's current speed. The ValueChanged handler is
					// detached around this assignment so no speed is sent back to the run.
					((ViewController)this.speedSlider).ValueChanged -= this.SpeedSlider_ValueChanged;
					this.speedSlider.CurrentStep = BacktestProgressViewController.GetSliderStep(this.currentBacktestResult.interaction.bactestingIteractionOptions.Speed);
					((ViewController)this.speedSlider).ValueChanged += this.SpeedSlider_ValueChanged;
					// Next step requires an interactive run that is still Processing and paused at
					// DoNot. For example, slider step 0 on such a run enables it, but step 3 (150
					// ms) disables it.
					this.nextStepButton.Enabled = (this.currentBacktestResult.interaction.bactestingIteractionOptions.IsInteractive && this.currentBacktestResult.State == BacktestingState.Processing && this.currentBacktestResult.interaction.bactestingIteractionOptions.Speed.HistoryPlayerSpeed == HistoryPlayerSpeed.DoNot);
					this.pauseButton.Enabled = this.currentBacktestResult.interaction.bactestingIteractionOptions.IsInteractive;
					// Stop does not depend on IsInteractive; it is enabled only while the run is
					// Processing or Finished.
					this.stopButton.Enabled = (this.currentBacktestResult.State == BacktestingState.Processing || this.currentBacktestResult.State == BacktestingState.Finished);
				}
			}
		}

		/// <summary>
		/// Keeps the paused and finished classes mutually exclusive: Finished adds finished, and
		/// any other non-Processing state adds paused. A Processing run gets paused only at DoNot
		/// speed and otherwise neither class. Requires currentBacktestResult to be non-null.
		/// </summary>
		private void UpdateProgressBarStyle()
		{
			BacktestingState state = this.currentBacktestResult.State;
			BacktestingState backtestingState = state;
			if (backtestingState != BacktestingState.Processing)
			{
				if (backtestingState != BacktestingState.Finished)
				{
					this.progressBar.AddClass(UiStrings.PausedClass());
					this.progressBar.RemoveClass(UiStrings.FinishedClass());
				}
				else
				{
					this.progressBar.AddClass(UiStrings.FinishedClass());
					this.progressBar.RemoveClass(UiStrings.PausedClass());
				}
			}
			else
			{
				// Options may be null, in which case a Processing run shows neither class; the
				// caller from UpdateState reaches here only when interaction is non-null.
				if (this.currentBacktestResult.interaction.bactestingIteractionOptions?.Speed.HistoryPlayerSpeed != HistoryPlayerSpeed.DoNot)
				{
					this.progressBar.RemoveClass(UiStrings.PausedClass());
					this.progressBar.RemoveClass(UiStrings.FinishedClass());
				}
				else
				{
					this.progressBar.AddClass(UiStrings.PausedClass());
					this.progressBar.RemoveClass(UiStrings.FinishedClass());
				}
			}
		}

		private void ReportButton_Click(object sender, EventArgs e)
		{
			if (this.CurrentBacktestResult != null)
			{
				// The report window opens at the centre of the report button. For example, X=100
				// and Width=40 give x=120, and integer division drops odd halves.
				Rectangle bounds = this.reportButton.Bounds;
				Point point = new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
				Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
				{
					Name = UiStrings.ReportPluginName(),
					Parameters = new PluginParameters().Add(UiStrings.ReportParameterKey(), this.CurrentBacktestResult.interaction.GetReport()).Add(UiStrings.PositionTypeParameterKey(), NativeWindowDefaultPositionType.MousePointer).Add(UiStrings.PositionParameterKey(), point)
				});
			}
		}

		private void SpeedSlider_ValueChanged(ViewController sender)
		{
			// Sends the speed for the new step and then recomputes the next-step button and bar
			// style with the same condition used in UpdateState.
			this.CurrentBacktestResult?.interaction?.SetHistoryPlayerSpeed(BacktestProgressViewController.CreateSpeedRequest(this.speedSlider.CurrentStep));
			this.nextStepButton.Enabled = (this.currentBacktestResult.interaction.bactestingIteractionOptions.IsInteractive && this.currentBacktestResult.State == BacktestingState.Processing && this.currentBacktestResult.interaction.bactestingIteractionOptions.Speed.HistoryPlayerSpeed == HistoryPlayerSpeed.DoNot);
			this.UpdateProgressBarStyle();
		}

		private void PauseButton_Click(object sender, EventArgs e)
		{
			// Pausing is done by moving the slider to step 0, which raises ValueChanged and sends
			// a DoNot request. If the slider is already at 0, nothing is sent.
			if (this.speedSlider.CurrentStep > 0UL)
			{
				this.speedSlider.CurrentStep = 0UL;
			}
		}

		private void NextStepButton_Click(object sender, EventArgs e)
		{
			// Does nothing when there is no result or no interaction.
			this.CurrentBacktestResult?.interaction?.NextStep();
		}

		private void StopButton_Click(object sender, EventArgs e)
		{
			this.CurrentBacktestResult?.interaction?.Stop();
		}

		/// <summary>
		/// Runs on every Updated event and from UpdateState; it reads the interaction without a
		/// null check, so both the result and its interaction must be present.
		/// </summary>
		private void UpdateProgress()
		{
			this.progressBar.ProgressPrecent = this.currentBacktestResult.interaction.CurrentProgressValuePercent;
			this.currentDateLabel.Text = Core.Instance.TimeUtils.GetFormatedDateTime(Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(this.currentBacktestResult.interaction.CurrentProgressValueDate));
		}

		/// <summary>
		/// Any state change reruns the full UpdateState, which also refreshes progress and bar
		/// style.
		/// </summary>
		private void CurrentBacktestResult_StateChanged(BacktestResult backtestResult, BacktestingState state)
		{
			this.UpdateState();
		}

		/// <summary>
		/// Maps a speed request to a slider position: DoNot→0, Custom 500/300/150/50/10 ms→1..5,
		/// any other Custom delay→6, Directly→6, unknown→0.
		/// </summary>
		internal static ulong GetSliderStep(SetHistoryPlayerSpeedRequest request)
		{
			ulong result;
			switch (request.HistoryPlayerSpeed)
			{
			case HistoryPlayerSpeed.DoNot:
				result = 0UL;
				break;
			case HistoryPlayerSpeed.Custom:
			{
				// The delay is compared with exact double equality, so 499.9 ms does not match 500
				// and falls through to step 6.
				double totalMilliseconds = request.Delay.TotalMilliseconds;
				if (totalMilliseconds == 500.0)
				{
					result = 1UL;
				}
				else
				{
					if (totalMilliseconds == 300.0)
					{
						result = 2UL;
					}
					else
					{
						if (totalMilliseconds == 150.0)
						{
							result = 3UL;
						}
						else
						{
							if (totalMilliseconds == 50.0)
							{
								result = 4UL;
							}
							else
							{
								if (totalMilliseconds == 10.0)
								{
									result = 5UL;
								}
								else
								{
									// Step 6 from CreateSpeedRequest sends a 1 ms delay, which
									// lands here and maps back to 6. Positions 0 to 6 therefore
									// survive a round trip through both methods.
									result = 6UL;
								}
							}
						}
					}
				}
				break;
			}
			case HistoryPlayerSpeed.Directly:
				// Directly is shown at the fastest slider position, the last within StepsCount 6.
				result = 6UL;
				break;
			default:
				result = 0UL;
				break;
			}
			return result;
		}

		/// <summary>
		/// Steps 1 to 5 map to Custom delays of 500, 300, 150, 50 and 10 ms, and step 6 maps to a
		/// Custom delay of 1 ms. Step 0 and any step above 6 produce DoNot; for example, step 9
		/// yields DoNot.
		/// </summary>
		internal static SetHistoryPlayerSpeedRequest CreateSpeedRequest(ulong step)
		{
			SetHistoryPlayerSpeedRequest result;
			if (step != 1UL)
			{
				if (step != 2UL)
				{
					if (step != 3UL)
					{
						if (step != 4UL)
						{
							if (step != 5UL)
							{
								if (step != 6UL)
								{
									result = new SetHistoryPlayerSpeedRequest
									{
										HistoryPlayerSpeed = HistoryPlayerSpeed.DoNot
									};
								}
								else
								{
									result = new SetHistoryPlayerSpeedRequest
									{
										HistoryPlayerSpeed = HistoryPlayerSpeed.Custom,
										Delay = TimeSpan.FromMilliseconds(1.0)
									};
								}
							}
							else
							{
								result = new SetHistoryPlayerSpeedRequest
								{
									HistoryPlayerSpeed = HistoryPlayerSpeed.Custom,
									Delay = TimeSpan.FromMilliseconds(10.0)
								};
							}
						}
						else
						{
							result = new SetHistoryPlayerSpeedRequest
							{
								HistoryPlayerSpeed = HistoryPlayerSpeed.Custom,
								Delay = TimeSpan.FromMilliseconds(50.0)
							};
						}
					}
					else
					{
						result = new SetHistoryPlayerSpeedRequest
						{
							HistoryPlayerSpeed = HistoryPlayerSpeed.Custom,
							Delay = TimeSpan.FromMilliseconds(150.0)
						};
					}
				}
				else
				{
					result = new SetHistoryPlayerSpeedRequest
					{
						HistoryPlayerSpeed = HistoryPlayerSpeed.Custom,
						Delay = TimeSpan.FromMilliseconds(300.0)
					};
				}
			}
			else
			{
				result = new SetHistoryPlayerSpeedRequest
				{
					HistoryPlayerSpeed = HistoryPlayerSpeed.Custom,
					Delay = TimeSpan.FromMilliseconds(500.0)
				};
			}
			return result;
		}

		private const string PausedClassName = "paused";

		private const string FinishedClassName = "finished";

		/// <summary>
		/// Changed only through CurrentBacktestResult, which keeps the event subscriptions in step
		/// with this field.
		/// </summary>
		private BacktestResult currentBacktestResult;

		private ButtonViewController reportButton;

		private ProgressBarViewController progressBar;

		private LabelViewController fromLabel;

		private LabelViewController toLabel;

		private LabelViewController currentDateLabel;

		private SliderViewController speedSlider;

		private ButtonViewController pauseButton;

		private ButtonViewController nextStepButton;

		private ButtonViewController stopButton;
	}
}
