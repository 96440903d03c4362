/*
 * Draggable pooled item that carries a resource record. SetData copies the level, type and sprite
 * from any I_ResourceHandler into a private RessourceData and shows the sprite. When that record
 * reports it was consumed, the item calls Exit and returns itself to the pool. DoEnter parents the
 * item to the emplacement it entered and snaps it into place there.
 */
using DG.Tweening;
using UnityEngine;
using System;
using Com.Common.GUI.DragAndDrop;

namespace Com.Diluvian.ResourceHandling
{
    [RequireComponent(typeof(SpriteRenderer), typeof(PoolObject))]
    public class ResourceItem : Droppable<I_ResourceHandler>
    {
        /// <summary>
        /// Null until the first SetData. GetValue returns this record rather than the handler that
        /// was passed in, so consumers act on the item's own copy.
        /// </summary>
        protected RessourceData m_Value;

        [SerializeField]
        [HideInInspector]
        private SpriteRenderer m_Renderer;
        [SerializeField]
        [HideInInspector]
        private PoolObject m_PoolObject;
        public void SetData(I_ResourceHandler resource)
        {
            if (m_Value == null)
            {
                m_Value = new RessourceData(resource);
                // Subscribed only when the record is created. Later SetData calls overwrite the
                // fields in place and keep this single handler.
                m_Value.OnConsumatedEntirely += ResourceData_OnConsumatedEntirely;
            }
            else
            {
                m_Value.level = resource.GetLevel();
                m_Value.resourceType = resource.GetResourceType();
                m_Value.visual = resource.GetVisual();
            }
            
            m_Renderer.sprite = m_Value.GetVisual();
        }

        private void ResourceData_OnConsumatedEntirely()
        {
            Exit();
            m_PoolObject.DisposeObject();
        }

        public override I_ResourceHandler GetValue()
        {
            return m_Value;
        }

        public override void DoEnter()
        {
            // Reparenting makes the item follow the emplacement, and setting the position
            // afterwards snaps it to the emplacement's origin.
            transform.parent = Emplacement.transform;
            transform.position = Emplacement.transform.position;
        }
        public override void DoExit()
        {
        }


        public void PlayCollectAnimation(Vector3 endPos)
        {
            // DOTween move lasting 3 seconds. The tween is neither stopped nor awaited here.
            transform.DOMove(endPos, 3);
        }

        protected override void OnValidate()
        {
            base.OnValidate();
            
            if (!m_Renderer)
            {
                m_Renderer = GetComponent<SpriteRenderer>();
            }
            if (!m_PoolObject)
            {
                m_PoolObject = GetComponent<PoolObject>();
            }
        }

        protected class RessourceData : I_ResourceHandler
        {
            public int level;

            public E_ResourceType resourceType;

            public Sprite visual;

            public event Action OnConsumatedEntirely;

            public RessourceData(I_ResourceHandler data)
            {
                level = data.GetLevel();
                resourceType = data.GetResourceType();
                visual = data.GetVisual();
            }

            /// <summary>
            /// Consumate and ConsumateEntierly raise the same event, so either one removes the item
            /// and returns it to the pool.
            /// </summary>
            public void Consumate()
            {
                OnConsumatedEntirely?.Invoke();
            }

            public void ConsumateEntierly()
            {
                OnConsumatedEntirely?.Invoke();
            }

            public int GetLevel()
            {
                return level;
            }

            public E_ResourceType GetResourceType()
            {
                return resourceType;
            }

            /// <summary>
            /// The record reports 0 for both current and max value, so
            /// StoringRoom.TotalResourceValue adds nothing for it.
            /// </summary>
            public int GetValueCurrent()
            {
                return 0;
            }

            public int GetValueMax()
            {
                return 0;
            }

            public Sprite GetVisual()
            {
                return visual;
            }
        }
    }
}
