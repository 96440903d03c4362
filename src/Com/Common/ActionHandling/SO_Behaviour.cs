/*
 * Base of behaviour assets that an Actor clones and activates. CreateInstance binds a clone to its
 * actor, and DoActions runs action assets against that actor.
 */
using UnityEngine;

namespace Com.Common.ActionHandling
{
    public abstract class SO_Behaviour : ScriptableObject
    {
        public const string m_AssetLocation = "ActionHandling/Behaviours/";

        /// <summary>
        /// Set only on clones made by CreateInstance, so the shared asset itself keeps no actor.
        /// </summary>
        protected Actor m_Actor;

        public abstract System.Type GetComponentType(Actor actor);

        public abstract void Activate(bool activate);

        protected void DoActions(SO_ActionHandler[] actions)
        {
            for (int i = 0; i < actions.Length; i++)
            {
                if (actions[i] != null)
                {
                    actions[i].DoAction(m_Actor);
                }
                else
                {
                    Debug.LogError(name + " is missing a State ! ");
                }
            }
        }

        public SO_Behaviour CreateInstance(Actor actor)
        {
            // Instantiate copies the asset, so each actor gets its own copy and runtime state is
            // never written into the shared asset.
            var behaviour = Instantiate(this);
            behaviour.m_Actor = actor;
            return behaviour;
        }
    } 
}
