/*
 * Keeps a single interactor per strategy key and counts how many callers share it. Acquire creates
 * and initializes an interactor on the first request for a key, and otherwise only raises that
 * key's count. Release lowers the count and, at zero, removes both entries, then shuts down and
 * disposes the interactor. Both methods lock on the interactor dictionary, so each call updates
 * the two maps together.
 */
namespace BacktestOptimizePanel.Backtests;

using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using ConsoleStartup;
using SimulationEnvironmentControls.Models;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Serialization;
using TradingPlatform.BusinessLayer.Utils;

/// <summary>
///     Shares one interactor per strategy and shuts it down when the last user releases it.
/// </summary>
internal sealed class InteractorPool<TInteractor> where TInteractor : StrategyInteractor, IDisposable
{
    /// <summary>
    /// Both maps use the strategy key string, so a key has a count exactly while it has an
    /// interactor.
    /// </summary>
    private readonly ConcurrentDictionary<string, TInteractor> interactors;
    private readonly ConcurrentDictionary<string, int> referenceCounts;

    public InteractorPool()
    {
        interactors = new ();
        referenceCounts = new ();
    }

    public TInteractor Acquire(StrategyInfo info)
    {
        // StrategyInfo objects with the same Key share one interactor.
        var infoKey = info.Key.ToString();

        lock (interactors)
        {
            if (interactors.TryGetValue(infoKey, out var interactor))
            {
                // The count is read, added to and written under the pool's lock, so a concurrent
                // Acquire or Release cannot lose the change.
                referenceCounts[infoKey]++;
                return interactor;
            }

            // The type needs a public parameterless constructor. If Initialize throws, nothing is
            // stored and no count is set.
            interactor = Activator.CreateInstance<TInteractor>();

            interactor.Initialize(info);
            interactors[infoKey] = interactor;
            referenceCounts[infoKey] = 1;
            return interactor;
        }
    }

    public void Release(StrategyInfo info)
    {
        var infoKey = info.Key.ToString();

        lock (interactors)
        {
            // Releasing an unknown key does nothing. With two Acquire calls the count is 2: the
            // first Release leaves 1 and keeps the interactor, and the second reaches 0 and
            // removes it.
            if (referenceCounts.TryGetValue(infoKey, out var refCount))
            {
                refCount--;
                referenceCounts[infoKey] = refCount;

                if (refCount <= 0)
                {
                    referenceCounts.TryRemove(infoKey, out var temp);

                    if(interactors.TryRemove(infoKey, out var interactor))
                    {
                        // Shutdown runs before Dispose and after both entries are removed, so a
                        // later Acquire builds a new interactor.
                        interactor.Shutdown();
                        interactor.Dispose();
                    }
                }
            }
        }
    }
}
