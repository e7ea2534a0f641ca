/*
 * Provides a gate between copy requests and a blocking operation. Each request registers its id
 * and waits until the gate is open; TryBlock closes the gate only while no request ids are
 * registered, and Unblock opens it again. Callers must pair WaitPermission with ReleasePermission,
 * since a registered id keeps TryBlock failing until it is removed.
 */
using LocalCopyTradingPanel.BusinessLayer.Logging;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using TradingPlatform.BusinessLayer;

namespace LocalCopyTradingPanel.BusinessLayer.Synchronization
{
    class RequestPermission
    {
        private readonly ILocalCopyLogger _logger;
        /// <summary>
        /// A set, so one id registered twice is stored once and is gone after a single release.
        /// </summary>
        private readonly HashSet<long> _requestIds;
        /// <summary>
        /// A cached comma-joined copy of the ids, rebuilt under the lock and read only for log
        /// prefixes.
        /// </summary>
        private string _requestIdsText;
        private readonly object _threadLock;
        private readonly ManualResetEventSlim _permissionEvent;

        public RequestPermission(ILocalCopyLogger logger)
        {
            this._logger = logger;
            this._requestIds = new();
            this._threadLock = new object();
            // Starts signaled, so requests pass until something blocks.
            this._permissionEvent = new ManualResetEventSlim(true);
        }

        public void WaitPermission(RequestParameters requestParameters)
        {
            lock (_threadLock)
            {
                // The id is registered before waiting, so a request stuck at the closed gate still
                // makes later TryBlock calls fail.
                _requestIds.Add(requestParameters.RequestId);
                _requestIdsText = string.Join(',', _requestIds);
            }

            _logger.DebugLog(GetLogPrefix(), $"{nameof(RequestPermission)}.{nameof(WaitPermission)} {requestParameters} IsWaiting: {!_permissionEvent.IsSet}");
            // Blocks until Unblock runs; cancelling the token ends the wait with
            // OperationCanceledException, and the id stays registered until ReleasePermission.
            this._permissionEvent.Wait(requestParameters.CancellationToken);
        }

        public void ReleasePermission(RequestParameters requestParameters)
        {
            lock (_threadLock)
            {
                _requestIds.Remove(requestParameters.RequestId);
                _requestIdsText = string.Join(',', _requestIds);
            }
            _logger.DebugLog(GetLogPrefix(), $"{nameof(RequestPermission)}.{nameof(_permissionEvent)} {requestParameters}");
        }

        public bool TryBlock()
        {
            lock (_threadLock)
            {
                // The check and the Reset share the lock with registration, so no WaitPermission
                // can add an id between them; a request that arrives after Reset waits at the
                // gate.
                if (_requestIds.Any())
                {
                    _logger.DebugLog(GetLogPrefix(), $"Request set non-signaled status by other {nameof(RequestPermission)}");
                    return false;
                }
                else
                {
                    this._permissionEvent.Reset();
                }
            }
            return true;
        }

        public void Unblock()
        {
            this._permissionEvent.Set();
        }

        private string GetLogPrefix()
        {
            return $"{nameof(RequestPermission)} {string.Join(',',_requestIdsText )}";
        }
    }
}
