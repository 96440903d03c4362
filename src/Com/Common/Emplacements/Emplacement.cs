/*
 * Non-generic base of emplacements carrying an inspector flag for whether the spot is inside.
 */
using UnityEngine;

namespace Com.Common.Emplacements
{
    public class Emplacement : MonoBehaviour
    {
        [SerializeField]
        private bool m_IsInside = false;
        public bool IsInside => m_IsInside;
    } 
}
