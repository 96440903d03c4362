/*
 * HUD that shows stock counts for food, wood, metal and textile. Awake registers each assigned
 * inspector stock in a static dictionary keyed by resource type. Any code can then update a count
 * through SetResourceQuantity without holding a reference to this component. Start resets all four
 * displays to zero.
 */
using Com.Diluvian.Rooms.Hosting;
using System.Collections.Generic;
using UnityEngine;

namespace Com.Diluvian.ResourceHandling.GUI
{
    public class HUD_Resources : MonoBehaviour
    {
        [SerializeField]
        private GUI_ResourceStock m_Stock_Food;
        [SerializeField]
        private GUI_ResourceStock m_Stock_Wood;
        [SerializeField]
        private GUI_ResourceStock m_Stock_Metal;
        [SerializeField]
        private GUI_ResourceStock m_Stock_Textile;

        /// <summary>
        /// Static and rebuilt by each Awake, so the most recently awakened HUD replaces it. It is
        /// null before Awake and after OnDestroy.
        /// </summary>
        private static Dictionary<E_ResourceType, GUI_ResourceStock> m_Stocks;

        public static void SetResourceQuantity(E_ResourceType resourceType, int quantity)
        {
            // The dictionary indexer throws KeyNotFoundException for a type whose stock was not
            // registered, which includes every type other than the four above.
            m_Stocks[resourceType].Quantity = quantity;
        }

        private void Awake()
        {
            m_Stocks = new Dictionary<E_ResourceType, GUI_ResourceStock>();

            if(m_Stock_Food != null)
            {
                m_Stocks.Add(E_ResourceType.Food, m_Stock_Food);
            }
            if(m_Stock_Wood != null)
            {
                m_Stocks.Add(E_ResourceType.Wood, m_Stock_Wood);
            }
            if (m_Stock_Metal != null)
            {
                m_Stocks.Add(E_ResourceType.Metal, m_Stock_Metal);
            }
            if (m_Stock_Textile != null)
            {
                m_Stocks.Add(E_ResourceType.Textile, m_Stock_Textile);
            }
        }
        // Start is called before the first frame update
        void Start()
        {
            // All four stocks are used here without a null check, so each must exist when Start
            // runs.
            m_Stock_Food.Quantity = 0;
            m_Stock_Wood.Quantity = 0;
            m_Stock_Metal.Quantity = 0;
            m_Stock_Textile.Quantity = 0;
        }

        private void OnValidate()
        {
            
        }

        private void OnDestroy()
        {
            m_Stocks.Clear();
            m_Stocks = null;
        }
    }
}
