/*
 * Base of condition assets that test an actor and return a bool.
 */
using UnityEngine;

namespace Com.Common.ActionHandling
{
    public abstract class SO_ConditionHandler : ScriptableObject
    {
        public const string m_AssetLocation = "ActionHandling/Conditions/";

        public abstract bool TestCondition(Actor actor);
    } 
}
