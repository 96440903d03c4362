/*
 * Picks between two action lists. A subclass decides the bool in Choose, and DoAction runs the
 * true list or the false list on the same actor.
 */
using UnityEngine;

namespace Com.Common.ActionHandling
{
    public abstract class SO_ActionChooser : SO_ActionHandler
    {
        [SerializeField]
        protected SO_ActionHandler[] m_OnTrueActions = null, m_OnFalseActions = null;

        public abstract bool Choose(Actor actor);

        /// <summary>
        /// Acts as an OR: every condition is evaluated with no early exit, and the result is true
        /// if any one passes. An empty array gives false.
        /// </summary>
        public bool TestConditions(SO_ConditionHandler[] conditions, Actor actor)
        {
            var anyPassed = false;

            for (int i = 0; i < conditions.Length; i++)
            {
                if (conditions[i].TestCondition(actor))
                    anyPassed = true;
            }

            return anyPassed;
        }

        public override void DoAction(Actor actor)
        {
            DoActions(Choose(actor) ? m_OnTrueActions : m_OnFalseActions, actor);
        }
    } 
}
