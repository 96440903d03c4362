/*
 * Holds at most one occupant and raises OnFill and OnEmpty as it changes. Fill and TryFill move an
 * occupant in from the emplacement side, evicting any current one and pulling the occupant out of
 * its old spot. Empty undoes this with the emplacement hooks running before the occupant's.
 */
using System;
using UnityEngine;

namespace Com.Common.Emplacements
{
    public abstract class Emplacement<T> : Emplacement
    {
        private Occupant<T> m_Occupant = null;
        public Occupant<T> Occupant => m_Occupant;

        public event Action<Emplacement<T>> OnFill = null;
        public event Action<Emplacement<T>> OnEmpty = null;

        public abstract void DoFill();
        public abstract void DoEmpty();
        protected abstract bool CheckAvailability(Occupant<T> occupant);

        public bool GetAvailability(Occupant<T> occupant)
        {
            // Any occupant makes the spot unavailable, whatever the subclass test says.
            return !m_Occupant && CheckAvailability(occupant);
        }

        public void SetOccupant(Occupant<T> occupant)
        {
            m_Occupant = occupant;
            OnFill?.Invoke(this);
        }

        public void Clear()
        {
            // The event fires while the occupant is still set so handlers can read it.
            OnEmpty?.Invoke(this);
            m_Occupant = null;
        }

        /// <summary>
        /// Fill does not check availability; TryFill is the checked entry point. The occupant's
        /// emplacement is set before DoEnter, so DoEnter can read it.
        /// </summary>
        public void Fill(Occupant<T> occupant)
        {
            if (m_Occupant)
                Empty();
            if (occupant.Emplacement)
                occupant.Exit();
            occupant.SetEmplacement(this);
            occupant.DoEnter();
            SetOccupant(occupant);
            DoFill();
        }

        public void TryFill(Occupant<T> occupant, out bool success)
        {
            success = GetAvailability(occupant);

            if (success)
                Fill(occupant);
        }

        public void Empty()
        {
            if (!m_Occupant)
                return;
            // Order: this spot's hook, then the occupant's exit hook, then the occupant forgets
            // the spot, then OnEmpty fires and the slot clears.
            DoEmpty();
            m_Occupant.DoExit();
            m_Occupant.Clear();
            Clear();
        }
    }
}
