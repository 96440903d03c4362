/*
 * Base class for input modes. Each starts disabled; enabling one runs StartController, which
 * records it in the static m_CurrentController, and disabling runs StopController.
 */
using UnityEngine;

public class Controller : MonoBehaviour
{
    public static Controller m_CurrentController;

    protected virtual void Awake()
    {
        enabled = false;
    }

    protected virtual void OnEnable()
    {
        StartController();
    }

    protected virtual void OnDisable()
    {
        StopController();
    }

    protected virtual void StartController()
    {
        m_CurrentController = this;
    }

    protected virtual void StopController()
    {

    }

    protected virtual void Update()
    {
    }

    protected void RaycastObject()
    {
    }
}
