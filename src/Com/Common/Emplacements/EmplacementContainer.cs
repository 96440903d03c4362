/*
 * An emplacement that owns child emplacements. It accepts an occupant only if its own test passes
 * and some child is free, then moves that occupant into the first free child. It subscribes to
 * every child's fill and empty events so subclasses can react and so it keeps a list of the
 * occupants its children hold.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace Com.Common.Emplacements
{
    public abstract class EmplacementContainer<T> : Emplacement<T>
    {
        [SerializeField]
        private Transform m_EmplacementContainer;
        /// <summary>
        /// Children found in Awake. Children added later are neither listed nor subscribed.
        /// </summary>
        private List<Emplacement<T>> m_Emplacements;
        public List<Emplacement<T>> Emplacements => m_Emplacements;

        private List<Occupant<T>> m_Occupants;
        public List<Occupant<T>> Occupants => m_Occupants;

        protected abstract bool CheckContainerAvailability(Occupant<T> occupant);
        protected abstract void DoFillEmplacement(Emplacement<T> emplacement);
        protected abstract void DoEmptyEmplacement(Emplacement<T> emplacement);

        private void RegisterEmplacements(bool register)
        {
            if (register)
            {
                foreach (var emplacement in m_Emplacements)
                {
                    emplacement.OnFill += Emplacement_OnFill;
                    emplacement.OnEmpty += Emplacement_OnEmpty;
                }
            }
            else
            {
                foreach (var emplacement in m_Emplacements)
                {
                    emplacement.OnFill -= Emplacement_OnFill;
                    emplacement.OnEmpty -= Emplacement_OnEmpty;
                }
            }
        }

        private void Emplacement_OnFill(Emplacement<T> emplacement)
        {
            // Runs before the occupant is added to the list, so the subclass sees the count
            // without the newcomer.
            DoFillEmplacement(emplacement);
            m_Occupants.Add(emplacement.Occupant);
        }

        private void Emplacement_OnEmpty(Emplacement<T> emplacement)
        {
            DoEmptyEmplacement(emplacement);
            // OnEmpty fires before the child nulls its occupant, so the leaving occupant can still
            // be read and removed here.
            m_Occupants.Remove(emplacement.Occupant);
        }

        /// <summary>
        /// The container's own test runs first, then any free child is enough. GetAvailability also
        /// requires the container itself to hold no occupant.
        /// </summary>
        protected override sealed bool CheckAvailability(Occupant<T> occupant)
        {
            if (CheckContainerAvailability(occupant))
            {
                foreach (var emplacement in m_Emplacements)
                {
                    if (emplacement.GetAvailability(occupant))
                        return true;
                }
                return false;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Fill and Enter set the container as the occupant's emplacement and then call this. The
        /// child's Fill sees that emplacement and makes the occupant Exit, which clears the
        /// container. The occupant ends up in the child and the container ends up empty.
        /// </summary>
        public sealed override void DoFill()
        {
            foreach (var emplacement in m_Emplacements)
            {
                if (emplacement.GetAvailability(Occupant))
                {
                    emplacement.Fill(Occupant);
                    return;
                }
            }
        }

        public sealed override void DoEmpty()
        {

        }

        private void Awake()
        {
            // Without the Remove, GetComponentsInChildren can return the container itself when the
            // container transform is on its own GameObject or above it, and it would subscribe to
            // itself.
            m_Emplacements = m_EmplacementContainer.GetComponentsInChildren<Emplacement<T>>().ToList();
            m_Emplacements.Remove(this);
            RegisterEmplacements(true);
            m_Occupants = new List<Occupant<T>>();
        }

        private void OnDestroy()
        {
            m_Occupants.Clear();
            m_Occupants = null;
            RegisterEmplacements(false);
            m_Emplacements.Clear();
            m_Emplacements = null;
        }
    } 
}
