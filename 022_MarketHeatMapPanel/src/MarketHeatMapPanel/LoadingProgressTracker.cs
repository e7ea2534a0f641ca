using System;

namespace MarketHeatMapPanel
{
    internal class LoadingProgressTracker
    {
        private string _taskName;   // 표시 중인 작업 내용.
        private int _totalCount;    // 전체 작업 규모.     (초과 시 초기화)
        private int _currentStep;   // 작업 진행도.        (초과 시 초기화)
        // 이벤트.
        private Action<string, int, int, double> _progressReported; // 로딩 상태 보고.
        private Action _loadingDone;                                // 로딩 완료 통지.
        public event Action<string, int, int, double> LoadingProgressReported
        {
            add
            {
                _progressReported += value; // 로딩 상태 보고 이벤트.
            }
            remove
            {
                _progressReported -= value;
            }
        }
        public event Action LoadingDone
        {
            add
            {
                _loadingDone += value; // 로딩 완료 통지 이벤트.
            }
            remove
            {
                _loadingDone -= value;
            }
        }
        // 관리 시작.
        internal void Begin(int totalCount, string taskName) // 설정.
        {
            // 설정.
            _totalCount = totalCount;
            _taskName = taskName;
            // Steps are counted from 1; Begin reports step 1 at 0 percent.
            _currentStep = 1;
            // 보고.
            Report();
        }

        // 진행도 갱신.
        internal void Advance() // 완료.
        {
            // 검증.
            if (string.IsNullOrEmpty(_taskName))
            {
                // An empty task name means nothing is running, either never begun or already
                // reset, so stray calls are ignored.
                return;
            }
            // 진행도 갱신.
            _currentStep++;
            // 보고.
            Report();
        }

        // 진행도 보고.
        private void Report()
        {
            // 검증.
            if (_totalCount <= 0)
            {
                return;
            }
            // 비율 계산. (소수 2째 자리까지만)
            double percent = Math.Round((_currentStep - 1) * 100d / _totalCount, 2);
            // 진행 보고.
            if (_currentStep <= _totalCount)
            {
                _progressReported?.Invoke(_taskName, _currentStep, _totalCount, percent);
            }
            // 완료 보고.
            else if (_currentStep > _totalCount)
            {
                // Passing the last step resets state and raises LoadingDone instead of reporting,
                // so listeners never see 100 percent.
                Reset();
            }
        }

        /// <summary>
        /// Raises LoadingDone on every call, even when no job is running.
        /// </summary>
        internal void Reset() // 초기화.
        {
            _currentStep = 1;
            _totalCount = 0;
            _taskName = string.Empty;
            _loadingDone?.Invoke();
        }
    }
}
