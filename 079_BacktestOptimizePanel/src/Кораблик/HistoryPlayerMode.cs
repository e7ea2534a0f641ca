/*
 * Holds a history player's interactive flag and speed request; the copy constructor builds a new
 * SetHistoryPlayerSpeedRequest from the source's rather than sharing the same Speed object.
 */
using EmulatorBasedHelper.CustomRequests;

namespace Кораблик
{
    internal sealed class HistoryPlayerMode
    {
        /// <summary>
        /// Режим воспроизведения
        /// </summary>
        public bool IsInteractive { get; set; }

        /// <summary>
        /// Настройки воспроизведения
        /// </summary>
        public SetHistoryPlayerSpeedRequest Speed { get; set; }

        public HistoryPlayerMode()
        {
        }

        public HistoryPlayerMode(HistoryPlayerMode pm)
        {
            IsInteractive = pm.IsInteractive;
            Speed = new SetHistoryPlayerSpeedRequest(pm.Speed);
        }
    }
}
