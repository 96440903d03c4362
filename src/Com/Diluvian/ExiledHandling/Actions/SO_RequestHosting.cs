/*
 * Hosting request in two stages. While not hosted, it tries to enter an I_Hostable emplacement in
 * the village and records hosting. Once hosted, it tries for a Lodgment room and sets lodged on
 * both value and actor. It returns the result of whichever attempt ran.
 */
using Com.Common.ActionHandling;
using Com.Diluvian.ExiledObjects;
using Com.Diluvian.Rooms.Hosting;
using Com.Diluvian.Villages;
using UnityEngine;

namespace Com.Diluvian.ExiledHandling.Actions
{
    [CreateAssetMenu(menuName = "ActionHandling/Actions/Exiled/Request Hosting")]
    public class SO_RequestHosting : SO_ActionChooser<ExiledObject>
    {
        public override bool Choose(ExiledObject component)
        {
            bool success;

            if (!component.GetValue().IsHosted())
            {
                Village.TryEnterEmplacement<I_Hostable>(component, out success);

                component.GetValue().SetHosted(success);
            }
            else
            {
                Village.TryEnterRoom<I_Hostable>(E_RoomType.Lodgment, component, out success);

                component.GetValue().SetLodged(success);

                component.GetActor().IsLodged = success;
            }

            return success;
        }
    }
}
