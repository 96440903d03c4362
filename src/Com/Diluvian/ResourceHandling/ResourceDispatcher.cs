/*
 * Resource slot that either requests a resource of a given type or holds one to hand out, and
 * reports back through a stored callback. AskResource shows the wanted type's sprite and waits for
 * DoFill, which clears the request and runs the callback. GiveResource clears the sprite, places
 * the resource and waits for DoEmpty. SetActive(false) drops any pending callback before hiding
 * the object. SetActive(true) consumes any leftover occupant entirely before showing it.
 */
using Com.Common.Emplacements;
using Com.Diluvian.ResourceHandling;
using System;
using UnityEngine;
using UnityEngine.Playables;

namespace Com.Diluvian.ResourceHandling
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class ResourceDispatcher : ResourceStock
    {
        [SerializeField]
        [HideInInspector]
        private SpriteRenderer m_SpriteRenderer;

        private Action m_Callback;
        /// <summary>
        /// Setting the type also swaps the sprite, so the icon follows each request. None is used
        /// when nothing is requested.
        /// </summary>
        protected E_ResourceType ResourceType
        {
            get
            {
                return m_ResourceType;
            }

            set
            {
                m_SpriteRenderer.sprite = GlobalDatasManager.GetGeneralResourceSprite(value);
                m_ResourceType = value;
            }
        }

        public virtual void SetActive(bool active)
        {
            if (!active)
            {
                m_Callback = null;
            }
            else if(Occupant)
            {
                Occupant.GetValue().ConsumateEntierly();
            }
            gameObject.SetActive(active);
        }

        public virtual void AskResource(E_ResourceType resourceType, Action fillCallback = null)
        {
            ResourceType = resourceType;
            m_Callback = fillCallback;
        }
        public virtual void GiveResource(Occupant<I_ResourceHandler> resource, Action emptyCallback = null)
        {
            ResourceType = E_ResourceType.None;
            resource.Enter(this);
            m_Callback = emptyCallback;
        }

        /// <summary>
        /// The callback is cleared before it runs, so each request notifies its caller only once and a
        /// callback that hands over a new resource keeps that one's callback.
        /// </summary>
        public override void DoFill()
        {
            base.DoFill();
            ResourceType = E_ResourceType.None;
            Action callback = m_Callback;
            m_Callback = null;
            callback?.Invoke();
        }

        public override void DoEmpty()
        {
            // Unlike DoFill, the callback is invoked before it is cleared. As a result, a callback
            // assigned during this invocation is wiped right after.
            base.DoEmpty();
            m_Callback?.Invoke();
            m_Callback = null;
        }

        protected virtual void OnValidate()
        {
            if (m_SpriteRenderer == null)
            {
                m_SpriteRenderer = GetComponent<SpriteRenderer>();
            }
        }
    }
}
