/*
 * A storing room that shows its stock on enable, as occupants against emplacements, and accepts
 * only occupants whose resource type matches its storage type.
 */
using UnityEngine;

using Com.Diluvian.Rooms.Storing;
using Com.Common.Emplacements;
using Com.Diluvian.ResourceHandling;

public class LighthouseStoringRoom : StoringRoom
{
    protected override void OnEnable()
    {
        base.OnEnable();
        m_UI_Stock_Current.Value = Occupants.Count;
        m_UI_Stock_Max.Value = Emplacements.Count;
        Display(true);
    }

    protected override bool CheckContainerAvailability(Occupant<I_ResourceHandler> occupant)
    {
        return occupant.GetValue().GetResourceType() == m_StorageType;
    }
}
