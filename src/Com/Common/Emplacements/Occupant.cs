/*
 * Something that can sit in one emplacement. Enter and TryEnter move it in from the occupant side,
 * exiting its old spot and evicting the spot's current occupant. Exit takes it out and raises the
 * spot's OnEmpty through Clear.
 */
using UnityEngine;

namespace Com.Common.Emplacements
{
    public abstract class Occupant<T> : MonoBehaviour
    {
        private Emplacement<T> m_Emplacement = null;
        public Emplacement<T> Emplacement => m_Emplacement;


        public abstract T GetValue();
        public abstract void DoEnter();
        public abstract void DoExit();

        public void SetEmplacement(Emplacement<T> emplacement)
        {
            m_Emplacement = emplacement;
        }

        public virtual void Clear()
        {
            m_Emplacement = null;
        }

        /// <summary>
        /// Performs no availability check; TryEnter is the checked form. Exiting first keeps the
        /// occupant from being recorded in two spots.
        /// </summary>
        public virtual void Enter(Emplacement<T> emplacement)
        {
            if (m_Emplacement)
                Exit();
            if (emplacement.Occupant)
                emplacement.Empty();
            SetEmplacement(emplacement);
            DoEnter();
            emplacement.SetOccupant(this);
            emplacement.DoFill();
        }

        public void TryEnter(Emplacement<T> emplacement, out bool success)
        {
            success = emplacement.GetAvailability(this);

            if (success)
                Enter(emplacement);
        }

        public virtual void Exit()
        {
            if (!m_Emplacement)
                return;

            DoExit();
            // The spot's DoEmpty runs after the occupant's DoExit, which is the reverse of the
            // order in Emplacement.Empty.
            m_Emplacement.DoEmpty();
            // Fires OnEmpty while the spot still holds this occupant, so a container can remove it
            // from its list.
            m_Emplacement.Clear();
            Clear();
        }
    } 
}
