/*
 * Declares an empty MonoBehaviour component with no fields or methods.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using UnityEngine.Playables;

public class SlotChooseBuilding : MonoBehaviour
{
}
