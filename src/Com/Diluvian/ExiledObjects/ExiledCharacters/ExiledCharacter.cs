/*
 * Exiled object backed by a CharacterActor, whose typed GetActor returns the sibling character
 * cached in OnValidate after the base validation runs.
 */
using Com.Common.ActionHandling;
using Com.Diluvian.ActionHandling.Actors.Exileds.Characters;
using UnityEngine;

namespace Com.Diluvian.ExiledObjects.ExiledCharacters
{
    [RequireComponent(typeof(CharacterActor))]
    public class ExiledCharacter : ExiledObject, I_ActorComponent<CharacterActor>
    {
        [SerializeField, HideInInspector] private CharacterActor m_Character;

        CharacterActor I_ActorComponent<CharacterActor>.GetActor() => m_Character;

        protected override void OnValidate()
        {
            base.OnValidate();

            if (!m_Character) m_Character = GetComponent<CharacterActor>();
        }
    }
}
