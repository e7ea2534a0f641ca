/*
 * Shows the simulation state as a styled label. Setting State stores the value, strips every state
 * CSS class from the bound element, then adds the class or classes for the new state, so the
 * element's look always follows the last value assigned.
 */
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingSimulatorPanel.Services;

namespace TradingSimulatorPanel.Controllers
{
    sealed class SessionStateViewController : LabelViewController
    {
        /// <summary>
        /// Backing value for State, written only through the setter so the stored state and the
        /// element's classes change together.
        /// </summary>
        private SimulationState state;

        public SimulationState State
        {
            get => state;
            set
            {
                state = value;
                // All five state classes are cleared first so a previous state's style never
                // lingers; a state the switch does not list leaves the element with no state class
                // at all.
                RemoveClass(HtmPage.StateInactiveClass);
                RemoveClass(HtmPage.StateExpired);
                RemoveClass(HtmPage.StateActive);
                RemoveClass(HtmPage.StateWarning);
                RemoveClass(HtmPage.StateDiverge);

                switch (state)
                {
                    // Initial and Starting share the same style.
                    case SimulationState.Initial:
                    case SimulationState.Starting:
                        {
                            AddClass(HtmPage.StateActive);
                            break;
                        }
                    case SimulationState.ExpireAccount:
                        {
                            AddClass(HtmPage.StateExpired);
                            break;
                        }
                    // An expired session is the one state that carries two classes at once,
                    // warning plus diverge.
                    case SimulationState.ExpireSession:
                        {
                            AddClass(HtmPage.StateWarning);
                            AddClass(HtmPage.StateDiverge);
                            break;
                        }
                    case SimulationState.Stopping:
                        {
                            AddClass(HtmPage.StateInactiveClass);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Binds the label to the page element whose id is HtmPage.SessionStateId.
        /// </summary>
        public SessionStateViewController(IHtmlBindable binding)
            : base(binding, HtmPage.SessionStateId)
        {
        }
    }
}
