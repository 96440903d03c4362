/*
 * Asset that describes an occupation. It exposes a name and a sprite, and its rooms are served by
 * position in the list: the first entry is the primary room and the second is the secondary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Com.Diluvian.GlobalDatas;
using Com.Diluvian.Rooms;

[System.Serializable]
public class SO_OccupationDatas : ScriptableObject, I_OccupationHandler
{
    [SerializeField] string m_occupationName;
    [SerializeField] Sprite m_occupationSprite;

    [SerializeField] List<SO_RoomDatas> m_roomsDatas = new List<SO_RoomDatas>();

    #region Interface methods

    public string GetOccupationName()
    {
        return m_occupationName;
    }

    public Sprite GetVisual()
    {
        return m_occupationSprite;
    }

    #endregion

    #region I_RoomHandler methods

    public I_RoomHandler GetPrimaryRoom()
    {
        // Needs at least one room in the list; the secondary getter needs two.
        return m_roomsDatas[0];
    }

    public I_RoomHandler GetSecondaryRoom()
    {
        return m_roomsDatas[1];
    }

    #endregion
}
