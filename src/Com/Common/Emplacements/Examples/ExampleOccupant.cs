/*
 * A coloured occupant that turns white and moves onto its emplacement on entry, then returns to
 * its own colour and saved position on exit. Containers match it by that colour.
 */
using UnityEngine;

namespace Com.Common.Emplacements.Examples
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class ExampleOccupant : Occupant<Color>
    {
        [SerializeField]
        private Color color;

        [SerializeField, HideInInspector]
        private SpriteRenderer m_Renderer;

        /// <summary>
        /// Captured only in OnValidate; it is serialized, so a built occupant still exits to it.
        /// </summary>
        [SerializeField, HideInInspector]
        private Vector3 origin;

        public override void DoEnter()
        {
            Debug.Log("Occupant Enter");
            m_Renderer.color = Color.white;
            // Safe to read Emplacement here, because both Enter and Fill set it before calling
            // DoEnter.
            transform.position = Emplacement.transform.position;
        }

        public override void DoExit()
        {
            Debug.Log("Occupant Exit");
            m_Renderer.color = color;
            transform.position = origin;
        }

        public override Color GetValue()
        {
            return color;
        }

        private void OnValidate()
        {
            if (!m_Renderer)
            {
                m_Renderer = GetComponent<SpriteRenderer>();
            }

            m_Renderer.color = color;
            // Re-captured on every validation, so moving the object in the editor moves its exit
            // point too.
            origin = transform.position;
        }
    } 
}
