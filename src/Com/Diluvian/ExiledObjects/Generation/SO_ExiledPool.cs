using Com.Common.DataHandling;
using Com.Diluvian.ActionHandling.Actors.Exileds.Characters;
using Com.Diluvian.Worlds;
using System;
using UnityEngine;
using static UnityEngine.Random;

namespace Com.Diluvian.ExiledObjects.Generation
{
    [CreateAssetMenu(menuName = "Datas/PoolablesExiled")]
    public class SO_ExiledPool : SO_PoolData<ExiledObject> // Pas très utile mais reste utile pour implanter un pattern du Pooling.
    {
        #region Fields
        [SerializeField] private String[] m_AvailableNames;

        [SerializeField] private E_SpeciesType[] m_AvailableSpecies;
        [SerializeField] private SO_OccupationDatas[] m_AvailableOccupations;
        #endregion

        #region Methods

        private void InitializeCharacter(CharacterActor character, int stayingDays)
        {
            // On récupère dans la liste le nom du nouveau Character.
            character.CurrentName = m_AvailableNames[Range(0, m_AvailableNames.Length)];

            // On détermine une durée de séjour pour le Character.
            character.CurrentStayingDays = stayingDays;

            // Occupation and species are drawn independently, so any pairing can occur; an empty
            // array here throws on indexing.
            character.SetData(m_AvailableOccupations[Range(0, m_AvailableOccupations.Length)], m_AvailableSpecies[Range(0, m_AvailableSpecies.Length)]);
        }

        protected override void Initialize(ExiledObject exiled)
        {
            // The staying duration is stored on the value first, so the character reads back the
            // same number rather than drawing a second one.
            exiled.GetValue().SetStayingDays(WorldManager.RandomStayingDuration);
            
            // Only character actors get a name, occupation and species; other actors keep just the
            // staying days.
            if (exiled.GetActor() is CharacterActor) InitializeCharacter((CharacterActor)exiled.GetActor(), exiled.GetValue().GetStayingDays());

            exiled.GetActor().ActivateComponents(true);
            exiled.GetActor().ActivateBehaviors(true);
        }
        #endregion
    }
}
