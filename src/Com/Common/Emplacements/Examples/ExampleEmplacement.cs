using UnityEngine;

namespace Com.Common.Emplacements.Examples
{
    /// <summary>
    /// Demo slot that tints itself with its occupant's colour.
    /// </summary>
    [RequireComponent(typeof(SpriteRenderer))]
    public class ExampleEmplacement : Emplacement<Color>
    {
        [SerializeField, HideInInspector]
        private SpriteRenderer m_Renderer;

        public override void DoEmpty()
        {
            m_Renderer.color = Color.white;
        }

        public override void DoFill()
        {
            Debug.Log("Emplacement Fill");
            m_Renderer.color = Occupant.GetValue();
        }

        /// <summary>
        /// Accepts any occupant; only emptiness gates availability.
        /// </summary>
        protected override bool CheckAvailability(Occupant<Color> occupant)
        {
            return true;
        }

        /// <summary>
        /// Renderer is cached in the editor; the field is serialized, so DoFill and DoEmpty have it
        /// at runtime.
        /// </summary>
        private void OnValidate()
        {
            if (!m_Renderer)
            {
                m_Renderer = GetComponent<SpriteRenderer>();
            }
        }
    } 
}
