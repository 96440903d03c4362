/*
 * Displays one room's data on a button: setting RoomData copies the room's survival-way logo, UI
 * sprite and name into the serialized image and text fields.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Com.Diluvian.Rooms
{
    public class BuildButton : MonoBehaviour
    {
        [SerializeField]
        private Image m_SurvivalWay, m_Building;
        [SerializeField]
        private TextMeshProUGUI m_BuildingName;

        private I_RoomHandler m_RoomData;

        public I_RoomHandler RoomData
        {
            get
            {
                return m_RoomData;
            }
            set
            {
                // The UI is refreshed before the field is stored and every step reads from value,
                // so a null value throws here and leaves the previous room data in place.
                m_SurvivalWay.sprite = ConstructionManager.GetLogoSurvivalWay(value.GetSurvivalWay());
                m_Building.sprite = value.GetUISprite();
                m_BuildingName.text = value.GetName();

                m_RoomData = value;
            }
        }
    }
}
