/*
 * Counts calls to 쒵 while enabled and raises 쓢쓎쒒 each time the count reaches the limit, then
 * starts again from zero. With limit 3, the event fires on the third and sixth calls. The counter
 * starts disabled; 쓢 enables it without resetting, 쓴 pauses it and keeps the count, and 쓀 disables
 * it and clears the count.
 */
using System;

namespace QuoteBoardModel
{
    internal sealed class CallCounter
    {
        internal event Action 쓢쓎쒒;

        private readonly int _limit;
        private int _counter;
        private bool _isEnabled;

        public CallCounter(int limit)
        {
            // A zero or negative limit is rejected.
            if (limit <= 0)
            {
                throw new ArgumentOutOfRangeException(a.t.쒼());
            }
            this._limit = limit;
            this.ResetCounter();
        }

        internal void 쒵()
        {
            if (!this._isEnabled)
            {
                return;
            }

            this._counter++;
            if (this._counter < this._limit)
            {
                return;
            }
            this.쓢쓎쒒?.Invoke();
            this.ResetCounter();
        }

        internal void 쓢()
        {
            this._isEnabled = true;
        }

        internal void 쓀()
        {
            this.쓴();
            this.ResetCounter();
        }

        internal void 쓴()
        {
            this._isEnabled = false;
        }

        private void ResetCounter()
        {
            this._counter = 0;
        }
    }
}
