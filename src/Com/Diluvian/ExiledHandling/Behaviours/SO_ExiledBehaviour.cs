/*
 * Asset that runs configured action lists when an exiled object arrives or leaves. Activate hooks
 * both handlers to the component's OnArrive and OnLeave events, or unhooks them, so only hooked
 * components trigger DoActions with the arrival or leaving list.
 */
using Com.Common.ActionHandling;
using Com.Diluvian.ExiledObjects;
using UnityEngine;

namespace Com.Diluvian.ExiledHandling.Behaviours
{
    [CreateAssetMenu(menuName = "ActionHandling/Behaviours/Exiled")]
    public class SO_ExiledBehaviour : SO_Behaviour<ExiledObject>
    {
        #region Fields

        [SerializeField] private SO_ActionHandler[] m_ArrivalActions;
        [SerializeField] private SO_ActionHandler[] m_LeavingActions;
        #endregion

        #region Methods

        private void ExiledObject_OnArrive() => DoActions(m_ArrivalActions);

        private void ExiledObject_OnLeave() => DoActions(m_LeavingActions);

        protected override void Activate(bool activate, ExiledObject component)
        {
            if (activate)
            {
                component.OnArrive += ExiledObject_OnArrive;
                component.OnLeave += ExiledObject_OnLeave;
            }
            else
            {
                component.OnArrive -= ExiledObject_OnArrive;
                component.OnLeave -= ExiledObject_OnLeave;
            }
        }
        #endregion
    }
}
