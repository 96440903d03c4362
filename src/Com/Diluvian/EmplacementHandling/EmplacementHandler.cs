/*
 * Keeps at most one emplacement per type for an actor and moves the object onto a stored one,
 * copying its inside flag. Its dictionary exists only after Awake, so adding before then fails.
 */
using System.Collections.Generic;
using UnityEngine;
using Com.Common.Emplacements;
using Com.Common.LayerHandling;
using Com.Common.ActionHandling;

namespace Com.Diluvian.EmplacementHandling
{
    [RequireComponent(typeof(Actor))]
    public abstract class EmplacementHandler : LayerHandler, I_ActorComponent
    {
        #region Fields

        private Dictionary<E_EmplacementType, Emplacement> m_Emplacements;
        #endregion

        #region Methods

        public abstract Actor GetActor();

        public virtual void AddEmplacement(E_EmplacementType emplacementType, Emplacement emplacement) => m_Emplacements.Add(emplacementType, emplacement);

        public virtual void RemoveEmplacement(E_EmplacementType emplacementType) => m_Emplacements.Remove(emplacementType);

        public void GoToEmplacement(E_EmplacementType emplacementType)
        {
            // The indexer throws when the type is missing, so callers check HasEmplacement first,
            // as SO_TryGoToEmplacement does.
            transform.position = m_Emplacements[emplacementType].transform.position;

            IsInside = m_Emplacements[emplacementType].IsInside;
        }

        public bool HasEmplacement(E_EmplacementType emplacementType) => m_Emplacements.ContainsKey(emplacementType);

        public virtual void Activate(bool activate)
        {
            // Clears every entry whichever way activate is set.
            m_Emplacements.Clear();
        }

        protected override void Awake()
        {
            base.Awake();
            m_Emplacements = new Dictionary<E_EmplacementType, Emplacement>();
        }
        #endregion
    }
}
