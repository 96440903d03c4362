/*
 * Shows the build UI while the construction controller runs and hides it when the controller
 * stops, through the controller's static start and stop events.
 */
using UnityEngine;


using TMPro;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    [SerializeField] private GameObject m_buildUI;

    private System.Action m_enableCanvasBuild;
    private System.Action m_disableCanvasBuild;

    private void Start()
    {
        // The lambdas are kept in fields so that OnDestroy can remove the same delegate instances
        // it added.
        m_enableCanvasBuild = () => ActiveCanvasBuild(m_buildUI, true);
        m_disableCanvasBuild = () => ActiveCanvasBuild(m_buildUI, false);

        ConstructionController.OnStartController += m_enableCanvasBuild;
        ConstructionController.OnStopController += m_disableCanvasBuild;
    }
    private void OnDestroy()
    {
        ConstructionController.OnStartController -= m_enableCanvasBuild;
        ConstructionController.OnStopController -= m_disableCanvasBuild;
    }

    private void ActiveCanvasBuild(GameObject canvas, bool value)
    {
        if (canvas == null)
            return;

        canvas.SetActive(value);
    }
}
