/*
 * Drives a character's on-screen body. It creates a species-specific renderer through GameManager
 * under this transform, turns state changes into animator triggers, and fits a room hat when a
 * Working or Building emplacement is added. m_Renderer is the shared state: SetSpecies, directly
 * or through activation with a known species, must create it before the state setter or
 * AddEmplacement is used. ClearRenderer strips the hat and returns the renderer to its pool on
 * deactivation or a species change.
 */
using Com.Diluvian.EmplacementHandling;

using UnityEngine;
using UnityEngine.Rendering;

namespace Com.Diluvian.CharacterHandling
{
    [RequireComponent(typeof(Com.Diluvian.ActionHandling.Actors.Exileds.Characters.CharacterActor))]
    public class CharacterRenderer : EmplacementHandler<Com.Diluvian.ActionHandling.Actors.Exileds.Characters.CharacterActor>
    {
        #region ANIMATIONS
        /// <summary>
        /// Hashed once per instance so SetTrigger skips string lookups; each name must match a
        /// trigger parameter in the animator controller.
        /// </summary>
        protected readonly int m_Idle = Animator.StringToHash("Idle");
        protected readonly int m_Walk = Animator.StringToHash("Walk");
        protected readonly int m_Hi = Animator.StringToHash("Hi");
        protected readonly int m_Sit = Animator.StringToHash("Sit");
        protected readonly int m_Work = Animator.StringToHash("Work");
        protected readonly int m_SitEat = Animator.StringToHash("Sit_Eat");
        protected readonly int m_Build = Animator.StringToHash("Build");

        public E_CharacterState CurrentCharacterState
        {
            get
            {
                return m_CurrentState;
            }
            set
            {
                // A trigger fires only on a real change, so assigning the current state again
                // restarts nothing.
                if (value != m_CurrentState)
                {
                    int trigger;
                    switch (value)
                    {
                        case E_CharacterState.Idle:
                            trigger = m_Idle; 
                            break;
                        case E_CharacterState.Walk:
                            trigger = m_Walk;
                            break;
                        case E_CharacterState.Hi:
                            trigger = m_Hi;
                            break;
                        case E_CharacterState.Sit:
                            trigger = m_Sit;
                            break;
                        case E_CharacterState.Work:
                            trigger = m_Work;
                            break;
                        case E_CharacterState.Sit_Eat:
                            trigger = m_SitEat;
                            break;
                        case E_CharacterState.Build:
                            trigger = m_Build;
                            break;
                        // Unlisted states play the Idle trigger, yet m_CurrentState still records
                        // the unlisted value.
                        default:
                            trigger = m_Idle;
                            break;
                    }
                    // Needs a renderer from SetSpecies; while m_Renderer is null this line throws.
                    m_Renderer.Animator.SetTrigger(trigger);

                    m_CurrentState = value;
                }
            }
        }
        #endregion
        /// <summary>
        /// Filled by OnValidate from the CharacterActor that RequireComponent keeps on the same
        /// object.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private ActionHandling.Actors.Exileds.Characters.CharacterActor m_Actor = null;

        protected CharacterSkinner m_Renderer = null;

        protected E_SpeciesType m_CurrentSpecies    = E_SpeciesType.None;
        protected E_CharacterState m_CurrentState   = E_CharacterState.Idle;

        /// <summary>
        /// The hat is removed before the instance goes back to its pool, so a reused renderer
        /// starts bare; a second call does nothing because of the null check.
        /// </summary>
        private void ClearRenderer()
        {
            if (m_Renderer != null)
            {
                m_Renderer.SetHat(null);
                m_Renderer.GetComponent<PoolObject>().DisposeObject();
                m_Renderer = null;
            }
        }

        /// <summary>
        /// The old renderer is disposed before the new one is made. The state resets to Idle
        /// without a trigger, so a later set to Idle fires nothing while any other state fires its
        /// trigger.
        /// </summary>
        public void SetSpecies(E_SpeciesType species)
        {
            ClearRenderer();
            m_Renderer = GameManager.CreateSpeciesRenderer(species, transform);
            m_SortingGroup = m_Renderer.GetComponent<SortingGroup>();
            m_CurrentState = E_CharacterState.Idle;
        }

        public override ActionHandling.Actors.Exileds.Characters.CharacterActor GetGenericActor()
        {
            return m_Actor;
        }
        /// <summary>
        /// Activation runs the base first and then builds a renderer only if the actor has a
        /// species; deactivation clears the renderer before the base, in the reverse order.
        /// </summary>
        public override void Activate(bool activate)
        {
            if (activate)
            {
                base.Activate(activate);

                if (m_Actor.CurrentSpecies != E_SpeciesType.None)
                {
                    SetSpecies(m_Actor.CurrentSpecies);
                }
            }
            else
            {
                ClearRenderer();
                base.Activate(activate);
            }
        }
        
        /// <summary>
        /// Needs both a renderer and a current room on the actor, since the hat comes from that
        /// room.
        /// </summary>
        public override void AddEmplacement(E_EmplacementType emplacementType, Common.Emplacements.Emplacement emplacement)
        {
            base.AddEmplacement(emplacementType, emplacement);

            switch (emplacementType)
            {
                case E_EmplacementType.Working:
                case E_EmplacementType.Building:
                    m_Renderer.SetHat(m_Actor.CurrentRoom.GetHat());
                    break;
            }
        }

        protected override void OnValidate()
        {
            base.OnValidate();
            if (!m_Actor)
            {
                m_Actor = GetComponent<ActionHandling.Actors.Exileds.Characters.CharacterActor>();
            }
        }
    }
}
