using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;

namespace QuoteBoardPanel.Requests
{
	/// <summary>
	/// Менеджер запросов.
	/// </summary>
	internal sealed class RequestsManager
	{
		/// <summary>
		/// Событие, возникающее при старте запроса исторических данных.
		/// </summary>
		public event Action<Guid> HistoryRequestStarted;

		/// <summary>
		/// Событие, возникающее по результатам запроса исторических данных.
		/// </summary>
		public event Action<RequestUpdatingGroupsOfQuotes, HistoricalData> HistoryRequestFinished;

		/// <summary>
		/// Коллекция запросов.
		/// </summary>
		private readonly Dictionary<RequestUpdatingGroupsOfQuotes, Task> Requests;

		/// <summary>
		/// Конструктор. Инициализирует новый экземпляр <see cref="RequestsManager"/>.
		/// </summary>
		public RequestsManager()
		{
			Requests = new Dictionary<RequestUpdatingGroupsOfQuotes, Task>();
		}

		/// <summary>
		/// Подписывает на событие прихода котировки.
		/// </summary>
		/// <param name="symbol"></param>
		internal void Subscribe(Symbol symbol)
		{
			if (symbol is null)
			{
				return;
			}

			symbol.NewQuote += QuoteEvent;
			symbol.NewLast += LastEvent;
		}

		/// <summary>
		/// Отписывает от событие прихода котировки.
		/// </summary>
		/// <param name="symbol"></param>
		internal void Unsubscribe(Symbol symbol)
		{
			if (symbol is null)
			{
				return;
			}

			symbol.NewQuote -= QuoteEvent;
			symbol.NewLast -= LastEvent;
		}

		/// <summary>
		/// Отправляет запрос.
		/// </summary>
		/// <param name="request"></param>
		internal void StartRequest(RequestUpdatingGroupsOfQuotes request)
		{
			CancellationToken token = request.CancellationToken.Token;

			Task task;
			lock (Requests)
			{
			task = Task.Factory.StartNew(() =>
			{
				if (token.IsCancellationRequested)
				{
					return;
				}

				HistoryRequestStarted?.Invoke(request.Id);

				bool flag = false;
				HistoricalData hd = null;
				// The window starts one range wide and grows by one range before each request, so
				// the first call already looks back two ranges; for a one-hour range the windows
				// are 2h, 3h, 4h and so on.
				long ticks = request.Range.ValueType.Ticks;

				// Loops with no upper bound until at least five bars arrive; only cancellation of
				// the request's token ends it early.
				while (!flag)    // запрашиваем данные, пока не получим минимумом 5 баров
				{
					if (token.IsCancellationRequested)
					{
						return;
					}

					ticks += request.Range.ValueType.Ticks;

                    hd = request.Symbol.GetHistory(
						request.Range.ValueType,
						request.Symbol.HistoryType,
						Core.Instance.TimeUtils.DateTimeUtcNow.AddTicks(-ticks),
						default);

					// Checked after the history call as well, so a request cancelled while loading
					// raises no finished event.
					if (token.IsCancellationRequested)
					{
						return;
					}

					flag = hd.Count >= 5;
				}

				// Raised on the background task's thread, so handlers run off the caller's thread.
				HistoryRequestFinished?.Invoke(request, hd);
				lock (Requests)
				{
					Requests.Remove(request);
				}
			}, token);

			// Added under the same lock the task takes for Remove, so Remove never runs before this Add.
			Requests.Add(request, task);
			}
		}

		/// <summary>
		/// Возвращает запрос, запросивший конкретное ID.
		/// </summary>
		/// <param name="id">Идентификатор</param>
		/// <returns>Найденный запрос или <c>null</c></returns>
		internal RequestUpdatingGroupsOfQuotes FindByID(Guid id)
		{
			lock (Requests)
			{
				return Requests.Keys.Where(request => request.Id == id)
					.FirstOrDefault();
			}
		}

		/// <summary>
		/// Отменяет запрос.
		/// </summary>
		/// <param name="request">Запрос</param>
		internal void CancelRequest(RequestUpdatingGroupsOfQuotes request)
		{
			// Cancels the token before removal so a running loop stops at its next check even
			// though the request is no longer tracked.
			request.CancellationToken.Cancel();
			lock (Requests)
			{
				Requests.Remove(request);
			}
		}

		/// <summary>
		/// Отменяет все запросы.
		/// </summary>
		internal void CancelAllRequests()
		{
			// Copies the keys first because CancelRequest removes entries from the dictionary
			// being enumerated.
			RequestUpdatingGroupsOfQuotes[] requests;
			lock (Requests)
			{
				requests = Requests.Keys.ToArray();
			}

			foreach (RequestUpdatingGroupsOfQuotes request in requests)
			{
				CancelRequest(request);
			}
		}

		private void QuoteEvent(Symbol source, Quote quote)
		{

		}

		private void LastEvent(Symbol source, Last last)
		{

		}
	}
}
