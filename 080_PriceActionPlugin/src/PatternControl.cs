/*
 * Runs each selected pattern over each instrument in turn, passes every result on through OnStep,
 * and drives a progress bar and a position label. Progress adds 100 units for each finished
 * pattern–instrument pair to the live percent of the running pattern, so the bar moves within a
 * pair as well as between pairs. Initialize must run before Start. Cancel trips the current token,
 * and Start swaps in a fresh token source both when it begins and when it is cancelled.
 * OnComplited fires however a run ends.
 */
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using PriceActionPlugin.Patterns;

namespace PriceActionPlugin
{
    internal class PatternControl
    {
        private const string progress = "progress";
        private const string scaningProgress = "scaningProgress";
        private LabelViewController labelViewController;
        private Controllers.ProgressViewController progressObserver;
        private CancellationTokenSource cancellationTokenSource;
        /// <summary>
        /// Volatile so that IsWorking readers on other threads see the latest value set by Start.
        /// </summary>
        private volatile bool _isWorking;
        public bool IsWorking => _isWorking;
        public event EventHandler<PatternResult> OnStep;
        public event EventHandler OnComplited;
        /// <summary>
        /// Units already earned by finished pairs; IncrementProgress adds the running pattern's
        /// percent to this.
        /// </summary>
        private volatile int _completedProgress;
        volatile int _incrementalProgress;

        public PatternControl(IHtmlBindable parentView)
        {
            progressObserver = new Controllers.ProgressViewController(parentView, progress);
            labelViewController = new LabelViewController(parentView, m.ScaningLabelName);
            cancellationTokenSource = new CancellationTokenSource();
            // Empty handlers let Start raise both events without null checks.
            OnStep += delegate { };
            OnComplited += delegate { };
        }
        public void Initialize()
        {
            progressObserver.Initialize();
            labelViewController.Initialize();
            Reset();
        }
        public void Populate()
        {
            progressObserver.Populate();
            labelViewController.Populate();
        }
        public void Dispose()
        {
            progressObserver.Dispose();
            labelViewController.Dispose();
            // Cancels any running Start, which then stops at its next token check.
            if (!cancellationTokenSource.IsCancellationRequested)
                cancellationTokenSource.Cancel();
        }
        public async void Start(List<Symbol> instruments, List<AbstractPattern> patterns)
        {
            _isWorking = true;
            ResetCancellationToken();
            _completedProgress = 0;
            _incrementalProgress = 0;
            try
            {
                progressObserver.Reset();
                // Example: 3 instruments and 2 patterns give a maximum of 600, that is 100 per
                // pair.
                progressObserver.MaxValue = patterns.Count * instruments.Count * 100;
                for (int i = 0; i < instruments.Count; i++)
                {
                    // For 5 instruments this shows 2\5 while the second one is processed.
                    labelViewController.Text = $"{i + 1}\\{instruments.Count}";
                    var symbol = instruments[i];
                    foreach (var pattern in patterns)
                    {
                        pattern.OnProgressChanged += IncrementProgress;
                        var result = await pattern.CalculateProbability(symbol, cancellationTokenSource.Token);
                        OnStep(this, result);
                        // Checked after OnStep, so the result of the pattern that was running when
                        // Cancel came is still delivered before the run stops.
                        cancellationTokenSource.Token.ThrowIfCancellationRequested();
                        // Adds the 100 that the maximum allots to this pattern on this instrument.
                        _completedProgress += 100;
                    }
                }
            } catch (OperationCanceledException) 
            {
                // Disposed and replaced here; the next Start disposes and replaces it again.
                cancellationTokenSource.Dispose();
                cancellationTokenSource = new CancellationTokenSource();
                Reset();
            }
            catch (Exception e)
            {
            }
            finally
            {
                // Runs after success, cancellation or any other caught error, so IsWorking clears
                // and OnComplited fires in every case.
                _isWorking = false;
                patterns.ForEach(RemoveProgressListening);
                OnComplited(this, new EventArgs());
            }
        }
        
        public void Cancel()
        {
            cancellationTokenSource.Cancel();
        }
        private void ResetCancellationToken() 
        {
            // The old source is disposed before it is replaced, so later Cancel and Dispose calls
            // act on the new one.
            cancellationTokenSource.Dispose();
            cancellationTokenSource = new CancellationTokenSource();
        }
        private void Reset()
        {
            progressObserver.Reset();
            labelViewController.Text = string.Empty;
        }

        private void IncrementProgress(int value)
        {
            _incrementalProgress = value;
            // Example: with 200 units done and the running pattern at 40 percent, the bar shows
            // 240.
            progressObserver.CurrentValue = _completedProgress + _incrementalProgress;
            
        }
        private void RemoveProgressListening(AbstractPattern pattern)
        {
            pattern.OnProgressChanged -= IncrementProgress;
        }
    }
    
}
