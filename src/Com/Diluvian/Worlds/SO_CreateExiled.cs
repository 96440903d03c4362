/*
 * World action that picks one exiled pool at random, creates an exiled under the world's
 * characters container and makes it arrive.
 */
using Com.Diluvian.ExiledObjects.Generation;
using UnityEngine;

namespace Com.Diluvian.Worlds
{
    [CreateAssetMenu(menuName = "ActionHandling/Actions/World/Create Exiled")]
    public class SO_CreateExiled : SO_WorldAction
    {
        #region Fields
        [SerializeField]
        private SO_ExiledPool[] m_ExiledPools;
        #endregion

        #region Methods
        public override void DoAction(WorldManager actor)
        {
            // The integer upper bound is exclusive, so any index from 0 to Length-1 can be picked;
            // the array needs at least one pool.
            var exiledObject = m_ExiledPools[Random.Range(0, m_ExiledPools.Length)].Create(WorldManager.CharactersContainer);

            exiledObject.Arrive();
        }
        #endregion
    }
}
