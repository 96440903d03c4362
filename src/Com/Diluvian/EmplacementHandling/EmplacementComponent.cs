/*
 * Occupant that, on entering, registers its emplacement under its activity type in the sibling
 * EmplacementHandler and removes that entry on exit.
 */
using Com.Common.Emplacements;
using UnityEngine;

namespace Com.Diluvian.EmplacementHandling
{
    [RequireComponent(typeof(EmplacementHandler))]
    public abstract class EmplacementComponent<T> : Occupant<T>
    {
        #region Fields

        [SerializeField] protected E_EmplacementType m_ActivityType;

        [SerializeField, HideInInspector] private EmplacementHandler m_Emplacements;
        #endregion

        #region Methods

        /// <summary>
        /// Dictionary.Add throws if this type is already registered, so every enter needs a
        /// matching exit first.
        /// </summary>
        public override void DoEnter() => m_Emplacements.AddEmplacement(m_ActivityType, Emplacement);

        public override void DoExit() => m_Emplacements.RemoveEmplacement(m_ActivityType);

        protected virtual void OnValidate() => m_Emplacements = GetComponent<EmplacementHandler>();
        #endregion
    }
}
