/*
 * Action chooser that moves the handler to a stored emplacement of the configured type and
 * succeeds only when one exists. Otherwise it returns false without moving.
 */
using Com.Common.ActionHandling;
using Com.Diluvian.EmplacementHandling;
using UnityEngine;

namespace Com.Diluvian.EmplacementHandling.Actions
{
    [CreateAssetMenu(menuName = "ActionHandling/Actions/Emplacements/Go To Emplacement")]
    public class SO_TryGoToEmplacement : SO_ActionChooser<EmplacementHandler>
    {
        [SerializeField] private E_EmplacementType m_DestinationType;

        public override bool Choose(EmplacementHandler component)
        {
            if (component.HasEmplacement(m_DestinationType))
            {
                component.GoToEmplacement(m_DestinationType);
                return true;
            }
            else return false;
        }
    }
}
