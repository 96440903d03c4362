/*
 * Base of action assets that run against an actor. DoActions runs a list in array order, logs each
 * empty slot and carries on.
 */
using UnityEngine;

namespace Com.Common.ActionHandling
{
    public abstract class SO_ActionHandler : ScriptableObject
    {
        public const string m_AssetLocation = "ActionHandling/Actions/";

        public abstract void DoAction(Actor actor);

        public void DoActions(SO_ActionHandler[] actions, Actor actor)
        {
            for (int i = 0; i < actions.Length; i++)
            {
                // Unity's bool conversion treats both an unassigned slot and a destroyed asset as
                // false.
                if (actions[i])
                {
                    actions[i].DoAction(actor);
                }
                else
                {
                    Debug.LogError(name + " is missing a State ! ");
                }
            }
        }
    } 
}
