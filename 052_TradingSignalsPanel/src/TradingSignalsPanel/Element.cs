/*
 * Holds one trading signal as a set of named bindable values for a view, plus two commands.
 * FromSignal copies the signal's fields into the properties and keeps the signal itself, which the
 * order-entry command later hands to OpenOrderEntryAction. The close command simply forwards its
 * parameter to the callback given to the constructor. FromSignal therefore has to run before order
 * entry is used, and the owner has to set OpenOrderEntryAction for that command to do anything.
 */
using System;
using System.Windows.Input;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Commands;

namespace TradingSignalsPanel
{
    class Element : BindableEntity
    {
        #region Variables

        /// <summary>
        /// Each property is exposed to the view under the lowercase name in its Bindable attribute,
        /// and each setter goes through SetValue from BindableEntity rather than assigning the
        /// field directly.
        /// </summary>
        [Bindable("source")]
        string Source
        {
            get => source;
            set => SetValue(ref source, value);
        }
        string source;

        [Bindable("side")]
        Side Side
        {
            get => _side;
            set => SetValue(ref _side, value);
        }
        Side _side;

        [Bindable("status")]
        string Status
        {
            get => _status;
            set => SetValue(ref _status, value);
        }
        string _status;

        [Bindable("confidence")]
        double Confidence
        {
            get => _confidence;
            set => SetValue(ref _confidence, value);
        }
        double _confidence;

        [Bindable("entry")]
        double Entry
        {
            get => _entry;
            set => SetValue(ref _entry, value);
        }
        double _entry;

        [Bindable("target")]
        double Target
        {
            get => _target;
            set => SetValue(ref _target, value);
        }
        double _target;

        [Bindable("stop")]
        double Stop
        {
            get => _stop;
            set => SetValue(ref _stop, value);
        }
        double _stop;

        [Bindable("published")]
        DateTime Published
        {
            get => _published;
            set => SetValue(ref _published, value);
        }
        DateTime _published;

        [Bindable("expiresAt")]
        DateTime ExpiresAt
        {
            get => _expiresAt;
            set => SetValue(ref _expiresAt, value);
        }
        DateTime _expiresAt;

        [Bindable("duration")]
        string Duration
        {
            get => _duration;
            set => SetValue(ref _duration, value);
        }
        string _duration;

        [Bindable("details")]
        string Details
        {
            get => _details;
            set => SetValue(ref _details, value);
        }
        string _details;

        [Bindable("updatedAt")]
        DateTime UpdatedAt
        {
            get => _updatedAt;
            set => SetValue(ref _updatedAt, value);
        }
        DateTime _updatedAt;
        /// <summary>
        /// Bound as "updatedComment" but filled from the signal's Description in FromSignal.
        /// </summary>
        [Bindable("updatedComment")]
        string UpdateComment
        {
            get => _updateComment;
            set => SetValue(ref _updateComment, value);
        }
        string _updateComment;

        /// <summary>
        /// The view binds this as "cancelCommand"; it runs whatever onClose the constructor
        /// received and passes the command parameter straight through.
        /// </summary>
        [Bindable("cancelCommand")]
        ICommand CloseCommand { get; }
        [Bindable("openOrderEntryCommand")]
        ICommand OpenOrderEntryCommand { get; }
        /// <summary>
        /// Set by the owner; while it is null, the order-entry command runs and does nothing.
        /// </summary>
        public Action<TradingSignal> OpenOrderEntryAction { get; set; }
        #endregion
        private TradingSignal _signal;


        public Element(Action<object> onClose)
        {
            CloseCommand = new BindingCommand(onClose);
            OpenOrderEntryCommand = new BindingCommand(OnOpenOrderEntry);
        }

        private void OnOpenOrderEntry(object obj)
        {
            // Passes the signal stored by FromSignal, or null if FromSignal has not run yet.
            OpenOrderEntryAction?.Invoke(_signal);
        }

        /// <summary>
        /// Every bindable value is overwritten on each call, so a second call with a newer signal
        /// replaces all of them, along with the signal later passed to order entry.
        /// </summary>
        public void FromSignal(TradingSignal signal)
        {
            _signal = signal;
            Source = signal.Source;
            Side = signal.Side;
            Status = signal.Status;
            Confidence = signal.Confidence;
            Entry = signal.EntryPrice;
            Target = signal.TargetPrice;
            Stop = signal.StopPrice;
            Published = signal.Published;
            ExpiresAt = signal.ExpiresAt;
            Duration = signal.Duration;
            Details = signal.Details;
            UpdatedAt = signal.Updated;
            UpdateComment = signal.Description;
        }
    }

}
