using System;
using System.Linq.Expressions;
using TradingPlatform.BusinessLayer;

namespace QuoteBoardPanel
{
    /// <summary>
    /// 쿼트 보드에서 주요 메서드를 묶어놓은 클래스
    /// </summary>
    internal class QuoteBoardController : IDisposable
    {
        /// <summary>
        /// 쿼트 정보 로딩을 담당하는 객체
        /// </summary>
        public QuoteBoardLoader Loader { get; private set; }

        /// <summary>
        /// 쿼트 보드 매니저 객체
        /// </summary>
        public QuoteBoardManager QManager { get; private set; }

        /// <summary>
        /// 쿼트 보드 뷰어 객체
        /// </summary>
        public QuoteBoardViewer QViewer { get; private set; }

        /// <summary>
        /// 쿼트 보드에서 주요 메서드를 묶어놓은 클래스를 생성합니다.
        /// </summary>
        /// <param name="loader">쿼트 정보 로딩을 담당하는 객체</param>
        /// <param name="manager">쿼트 보드 매니저 객체</param>
        /// <param name="viewer">쿼트 보드 뷰어 객체</param>
        public QuoteBoardController(QuoteBoardLoader loader, QuoteBoardManager manager, QuoteBoardViewer viewer)
        {
            Loader = loader;
            QManager = manager;
            QViewer = viewer;
        }

        /// <summary>
        /// 쿼트 보드 이벤트 핸들러들을 설정합니다.
        /// </summary>
        internal void Subscribe()
        {
            QManager.AddEntryAddedHandler(OnEntryAdded);
            QManager.AddEntryChangedHandler(OnEntryChanged);
            QManager.AddEntryRemovedHandler(OnEntryRemoved);
            QManager.AddValuesUpdatedHandler(OnValuesUpdated);
            Loader.AddLoadedHandler(OnHistoricalDataLoaded);
        }

        /// <summary>
        /// 쿼트 보드 변경 시 상태, 값, 히스토리 데이터를 뷰어에 반영하는 핸들러
        /// </summary>
        /// <param name="entry">변경된 쿼트 보드 객체</param>
        private void OnEntryChanged(QuoteBoardEntry entry)
        {
            // A change replaces the row's state, values and history together, unlike a value
            // update, which leaves the state as it is.
            QViewer.UpdateRow(entry.Id, entry.State, entry.Values, entry.HistoricalData);
        }

        /// <summary>
        /// 쿼트 보드 로딩 완료 시 호출되는 핸들러
        /// </summary>
        /// <param name="request">로딩 요청 시 쿼트보드 전략 인스턴스에 대해 생성된 객체</param>
        /// <param name="historicalData">로딩된 히스토리 데이터 객체</param>
        private void OnHistoricalDataLoaded(QuoteBoardLoadRequest request, HistoricalData historicalData)
        {
            // The symbol is subscribed only once its history has loaded, so live updates reach a
            // board that already has data. Update unsubscribes the old symbol and relies on this
            // handler to subscribe the new one.
            Loader.SubscribeSymbol(historicalData.Symbol);
            // request.Id ties the loaded data to the board that asked for it.
            QManager.SetHistoricalData(request.Id, historicalData);
        }

        /// <summary>
        /// 쿼트 보드 값 갱신 시 값과 히스토리 데이터를 뷰어에 반영하는 핸들러
        /// </summary>
        /// <param name="entry">값이 갱신된 쿼트 보드 객체</param>
        private void OnValuesUpdated(QuoteBoardEntry entry)
        {
            QViewer.UpdateValues(entry.Id, entry.Values, entry.HistoricalData);
        }

        /// <summary>
        /// 쿼트 보드 제거 시 호출되는 핸들러
        /// </summary>
        /// <param name="entry">제거 대상인 쿼트 보드 객체</param>
        private void OnEntryRemoved(QuoteBoardEntry entry)
        {
            // History is null when the board is removed before its load finished. No symbol was
            // subscribed for it then, so there is nothing to unsubscribe.
            if (entry.HistoricalData != null)
            {
                Loader.UnsubscribeSymbol(entry.HistoricalData.Symbol);
            }

            // A pending load is cancelled so its completion does not set history for an id that is
            // gone.
            QuoteBoardLoadRequest request = Loader.FindRequest(entry.Id);
            if (request != null)
            {
                Loader.CancelRequest(request);
            }

            QViewer.RemoveRow(entry.Id);
        }

        /// <summary>
        /// 쿼트 보드 추가 시 뷰어에 항목을 추가하는 핸들러
        /// </summary>
        /// <param name="entry">추가된 쿼트 보드 객체</param>
        private void OnEntryAdded(QuoteBoardEntry entry)
        {
            QViewer.AddRow(entry.Id, entry.State, entry.Values);
        }

        /// <summary>
        /// 쿼트 보드를 추가하고 히스토리 데이터 로딩을 요청합니다.
        /// </summary>
        /// <param name="settings">쿼트 보드 설정 객체</param>
        internal void Add(QuoteBoardSettings settings)
        {
            // The entry is added before its load is queued, so the board exists when its history
            // arrives.
            QManager.Add(settings);
            Loader.Enqueue(new QuoteBoardLoadRequest(settings.ID, settings.Symbol, settings.Range));
        }

        /// <summary>
        /// 쿼트 보드 설정 변경 시 호출
        /// </summary>
        /// <param name="settings">쿼트 보드 설정 객체</param>
        internal void Update(QuoteBoardSettings settings)
        {
            // Settings for an unknown id are ignored, and no load is queued.
            QuoteBoardEntry entry = QManager.Find(settings.ID);
            if (entry == null)
            {
                return;
            }

            QManager.Update(settings);
            // History is reloaded only when the symbol or range differs. Other setting changes
            // keep the current history and subscription.
            if (!entry.State.Symbol.Equals(settings.Symbol) || entry.State.Range.CompareTo(settings.Range) != 0)
            {
                // The old symbol is released here. The new one is subscribed in
                // OnHistoricalDataLoaded once the queued load completes.
                Loader.UnsubscribeSymbol(entry.State.Symbol);
                Loader.Enqueue(new QuoteBoardLoadRequest(settings.ID, settings.Symbol, settings.Range));
            }
        }

        /// <summary>
        /// 쿼트 보드 이벤트 핸들러들을 해제합니다.
        /// </summary>
        public void Dispose()
        {
            QManager.RemoveEntryAddedHandler(OnEntryAdded);
            QManager.RemoveEntryChangedHandler(OnEntryChanged);
            QManager.RemoveEntryRemovedHandler(OnEntryRemoved);
            QManager.RemoveValuesUpdatedHandler(OnValuesUpdated);
            Loader.RemoveLoadedHandler(OnHistoricalDataLoaded);
        }

        /// <summary>
        /// 쿼트 보드 목록을 로딩합니다.
        /// </summary>
        internal void Load()
        {
            Loader.Start();
            QManager.Load();
        }
    }
}
