/*
 * Debug helper. When its button is clicked, it creates a resource from the assigned resource data
 * through ResourcesManager and passes it to the dispatcher, with null as the second argument.
 */
using Com.Diluvian.ResourceHandling;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Com.ZenraTor.DiluvianOverFlow.Diluvian.ResourceHandling.Debug
{
    public class ResourceCreator : MonoBehaviour
    {
        [SerializeField]
        private SO_ResourceDatas m_Resource;
        [SerializeField]
        private ResourceDispatcher m_Dispatcher;

        [SerializeField]
        private Button button;

        void Start()
        {
            button.onClick.AddListener(delegate { m_Dispatcher.GiveResource(ResourcesManager.CreateResource(m_Resource), null); });
        }
    }

}
