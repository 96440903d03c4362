/*
 * Inspector-driven test harness that pairs a random occupant with a random container to enter,
 * exit, fill or empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Com.Common.Emplacements.Examples
{
    public class ExampleManager : MonoBehaviour
    {
        [SerializeField]
        private List<ExampleContainer> emplacements = null;
        [SerializeField]
        private List<ExampleOccupant> occupants = null;

        /// <summary>
        /// Random.Range with ints excludes the maximum, so the index stays below Count. An empty
        /// list gives index 0 and throws ArgumentOutOfRangeException.
        /// </summary>
        private ExampleOccupant randomOccupant => occupants[Random.Range(0, occupants.Count)];
        private ExampleContainer randomEmplacement => emplacements[Random.Range(0, emplacements.Count)];

        public void OccupantEnter()
        {
            var occ = randomOccupant;
            var emp = randomEmplacement;

            Debug.Log($"{occ.name} Enters {emp.name}");

            // Goes through the availability check, so a mismatched colour or a full container
            // leaves the occupant where it is.
            occ.TryEnter(emp, out bool success);
        }

        public void OccupantExit()
        {
            // Exit returns at once if the chosen occupant is not in any emplacement.
            randomOccupant.Exit();
        }

        public void FillEmplacement()
        {
            randomEmplacement.TryFill(randomOccupant, out bool success);
        }

        public void EmptyEmplacement()
        {
            randomEmplacement.Empty();
        }
    } 
}
