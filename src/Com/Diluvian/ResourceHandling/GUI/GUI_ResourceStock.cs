/*
 * Serializable pairing of a resource type with a float UI value. Setting Quantity stores the count
 * and pushes it to the display in one step.
 */
using Com.Common.GUI;
using System;
using UnityEngine;

namespace Com.Diluvian.ResourceHandling.GUI
{
    [Serializable]
    public class GUI_ResourceStock
    {
        [SerializeField]
        private E_ResourceType m_ResourceType;
        public E_ResourceType ResourceType { get { return m_ResourceType; } }

        [SerializeField]
        private UIValue_Float m_renderer;

        private int m_Quantity;
        public int Quantity
        {
            get { return m_Quantity; }
            set
            {
                m_renderer.Value = value;
                m_Quantity = value;
            }
        }
    }
}
