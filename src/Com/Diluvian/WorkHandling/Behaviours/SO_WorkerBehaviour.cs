/*
 * Behaviour that links a Worker's three events to configured action lists while active: being
 * hired, doing the occupation and stopping it each run their own list.
 */
using Com.Common.ActionHandling;
using UnityEngine;

namespace Com.Diluvian.WorkHandling.Behaviours
{
    [CreateAssetMenu(menuName = "ActionHandling/Behaviours/Worker")]
    public class SO_WorkerBehaviour : SO_Behaviour<Worker>
    {
        #region Fields

        [SerializeField]
        private SO_ActionHandler[] m_OnHired, m_OnDoOccupationActions, m_OnStopOccupationActions;
        #endregion

        #region Methods 
        protected override void Activate(bool activate, Worker component)
        {
            if (activate)
            {
                // OnHired fires at the end of StartOccupation, after the worker has entered the
                // room's occupation component.
                component.OnHired += Worker_OnHired;
                component.OnDoOccupation += Worker_OnDoOccupation;
                component.OnStopOccupation += Worker_OnStopOccupation;
            }
            else
            {
                // Removal mirrors the additions so a deactivated behaviour no longer reacts to
                // this worker.
                component.OnHired -= Worker_OnHired;
                component.OnDoOccupation -= Worker_OnDoOccupation;
                component.OnStopOccupation -= Worker_OnStopOccupation;
            }
        }

        private void Worker_OnHired() { DoActions(m_OnHired); }
        private void Worker_OnDoOccupation() { DoActions(m_OnDoOccupationActions); }
        private void Worker_OnStopOccupation() { DoActions(m_OnStopOccupationActions); }
        #endregion
    }
}
