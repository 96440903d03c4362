/*
 * Gives a GameObject a set of actor components and a set of swappable behaviour assets keyed by
 * the component type each one drives. Awake caches the actor components and creates the behaviour
 * table, so the other methods must not run before it. ActivateBehaviors(true) clones every
 * configured behaviour asset, stores each clone under its component type and activates it.
 * SetNewBehaviour later swaps the clone stored under one type, and ActivateBehaviors(false)
 * deactivates and destroys every clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Com.Common.ActionHandling
{
    public class Actor : MonoBehaviour
    {
        [SerializeField]
        private SO_Behaviour[] m_Behaviours = null;
        /// <summary>
        /// Holds at most one live clone per component type; it is empty until
        /// ActivateBehaviors(true) fills it.
        /// </summary>
        private Dictionary<Type, SO_Behaviour> m_CurrentBehaviours = null;

        /// <summary>
        /// Filled once in Awake, so components added to the GameObject later are not seen by
        /// ActivateComponents or the findDerived overload.
        /// </summary>
        private I_ActorComponent[] m_Components;

        #region Component Handling
        public void ActivateComponents(bool activate)
        {
            for (int i = 0; i < m_Components.Length; i++)
            {
                m_Components[i].Activate(activate);
            }
        }
        #endregion

        #region Behaviour Handling
        /// <summary>
        /// Activating first deactivates and destroys existing clones, so calling it twice in a row
        /// leaks none.
        /// </summary>
        public void ActivateBehaviors(bool activate)
        {
            if (activate)
            {
                ActivateBehaviors(false);
                m_CurrentBehaviours.Clear();

                for (int i = 0; i < m_Behaviours.Length; i++)
                {
                    var behaviour = m_Behaviours[i].CreateInstance(this);
                    var type = behaviour.GetComponentType(this);

                    // Two behaviours resolving to the same component type make Add throw
                    // ArgumentException, and the behaviours activated before it stay active.
                    m_CurrentBehaviours.Add(type, behaviour);
                    m_CurrentBehaviours[type].Activate(true);
                }
            }
            else
            {
                // Keys are copied to a list first because removing entries while enumerating the
                // dictionary's own Keys would throw InvalidOperationException.
                var keyList = m_CurrentBehaviours.Keys.ToList();

                for (int i = keyList.Count - 1; i >= 0; i--)
                {
                    var key = keyList[i];
                    var behaviour = m_CurrentBehaviours[key];
                    behaviour.Activate(false);
                    m_CurrentBehaviours.Remove(key);
                    Destroy(behaviour);
                }
            }
        }

        public void SetNewBehaviour(SO_Behaviour nextBehaviour)
        {
            var type = nextBehaviour.GetComponentType(this);

            // Nothing happens unless a clone of the same component type is already active, so this
            // only replaces and never adds.
            if (m_CurrentBehaviours.ContainsKey(type))
            {
                var oldBehaviour = m_CurrentBehaviours[type];
                oldBehaviour.Activate(false);
                // The old clone is deactivated before the new clone exists and is destroyed only
                // after the table points at the replacement.
                m_CurrentBehaviours[type] = nextBehaviour.CreateInstance(this);
                Destroy(oldBehaviour);
                m_CurrentBehaviours[type].Activate(true);
            }
        }
        #endregion

        /// <summary>
        /// Scans the cached component array and returns the first element assignable to T, or
        /// default(T) when none matches.
        /// </summary>
        public T GetActorComponent<T>(bool findDerived)
        {
            foreach (var item in m_Components)
            {
                if (item is T component)
                    return component;
            }

            return default;
        }

        public T GetActorComponent<T>() where T : I_ActorComponent
        {
            // Unlike the other overload, this asks Unity directly instead of the cached array, and
            // it logs an error before returning default(T) when nothing is found.
            var component = GetComponent<T>();

            if (component == null)
            {
                Debug.LogError($"{name} does not have a {typeof(T)} component.");
                return default;
            }
            else
            {
                return component;
            }
        }

        public I_ActorComponent[] GetActorComponents()
        {
            return GetComponents<I_ActorComponent>();
        }

        protected virtual void Awake()
        {
            m_Components = GetActorComponents();
            m_CurrentBehaviours = new Dictionary<Type, SO_Behaviour>();
        }

        protected virtual void OnDestroy()
        {
            m_Components = null;
            m_CurrentBehaviours = null;
        }
    } 
}
