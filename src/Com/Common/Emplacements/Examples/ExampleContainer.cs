using UnityEngine;

namespace Com.Common.Emplacements.Examples
{
    /// <summary>
    /// Container that only accepts occupants whose colour equals its configured colour.
    /// </summary>
    public class ExampleContainer : EmplacementContainer<Color>
    {
        [SerializeField]
        private SpriteRenderer m_renderer = null;
        [SerializeField]
        private Color color;

        protected override bool CheckContainerAvailability(Occupant<Color> occupant)
        {
            return occupant.GetValue() == color;
        }

        /// <summary>
        /// OnEmpty fires before the child clears, so the count still includes the leaving occupant;
        /// the last occupant leaving sees a count of one here.
        /// </summary>
        protected override void DoEmptyEmplacement(Emplacement<Color> emplacement)
        {
            Debug.Log($"Empty {emplacement.name} from {emplacement.Occupant.name}");
            if (Occupants.Count <= 1)
                m_renderer.color = Color.black;
        }

        /// <summary>
        /// DoFillEmplacement runs before the occupant is added to Occupants, so it is counted here
        /// by adding one.
        /// </summary>
        protected override void DoFillEmplacement(Emplacement<Color> emplacement)
        {
            Debug.Log($"Fill {emplacement.name} with {emplacement.Occupant.name}");
            if (Occupants.Count + 1 >= 1)
                m_renderer.color = Color.white;
        }
    } 
}
