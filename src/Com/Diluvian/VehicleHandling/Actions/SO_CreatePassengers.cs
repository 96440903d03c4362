/*
 * An action asset, created from the asset menu, that has the given vehicle create its passengers
 * when the action runs.
 */
using Com.Common.ActionHandling;
using UnityEngine;

namespace Com.Diluvian.VehicleHandling.Actions
{
    [CreateAssetMenu(menuName = "ActionHandling/Actions/Vehicle/Create Passengers")]
    public class SO_CreatePassengers : SO_ActionHandler<Vehicle>
    {
        public override void DoAction(Vehicle component) => component.CreatePassengers();
    }
}
