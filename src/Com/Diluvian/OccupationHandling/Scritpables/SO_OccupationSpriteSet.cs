/*
 * Asset that maps occupation names to sprites. OnEnable builds a lookup from the inspector array,
 * and OnDisable clears it. GetSprite parses the name into the private enum and returns the
 * matching sprite, or null when the set has no entry for that occupation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Com.Diluvian.OccupationHandling.Scritpables
{
    [CreateAssetMenu(menuName = "Diluvian/Sprite Sets/Occupations")]
    public class SO_OccupationSpriteSet : ScriptableObject
    {
        private enum E_OccupationType
        {
            Lumberjack, Fisherman, Farmer, Survivalist
        }

        [Serializable]
        private struct Str_OccupationData
        {
            public E_OccupationType type;
            public Sprite sprite;
        }

        [SerializeField]
        private Str_OccupationData[] m_Datas;

        private Dictionary<E_OccupationType, Str_OccupationData> m_Sprites;

        public Sprite GetSprite(string occupation)
        {
            // Enum.Parse is case-sensitive and throws for any name other than Lumberjack,
            // Fisherman, Farmer or Survivalist, so callers must pass one of these exact names.
            E_OccupationType targetOccupation = (E_OccupationType)Enum.Parse(typeof(E_OccupationType), occupation);
            if (m_Sprites.ContainsKey(targetOccupation))
                return m_Sprites[targetOccupation].sprite;
            return null;
            
        }
        private void OnEnable()
        {
            m_Sprites = new Dictionary<E_OccupationType, Str_OccupationData>();
            for (int i = 0; i < m_Datas.Length; i++)
            {
                Str_OccupationData occupationData = m_Datas[i];
                // Duplicate entries replace earlier ones instead of throwing. For example, with
                // two Farmer entries the second sprite wins.
                if (!m_Sprites.ContainsKey(occupationData.type))
                {
                    m_Sprites.Add(occupationData.type, occupationData);
                }
                else
                {
                    m_Sprites[occupationData.type] = occupationData;
                }
            }
        }

        private void OnDisable()
        {
            m_Sprites.Clear();
            m_Sprites = null;
        }
    }

    
}
