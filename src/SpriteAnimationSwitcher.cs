/*
 * Runs in edit mode as well. Whenever m_frame changes, it sets the sibling SpriteMeshInstance's
 * mesh to that index in the data's list for this part and updates the mesh.
 */
using UnityEngine;
using Anima2D;

[ExecuteInEditMode]
[RequireComponent(typeof(SpriteMeshInstance))]
public class SpriteAnimationSwitcher : MonoBehaviour
{
    public bool m_debugMode;

    [SerializeField]
    public E_CharacterPartType m_categorie;
    [SerializeField]
    public CharacterSpriteData data;

    [SerializeField]
    public int m_frame;
    private int m_oldFrame;

    void OnEnable()
    {
        m_oldFrame = 0;
    }

    //First method to work while editing
    void LateUpdate()
    {
        // m_oldFrame starts at 0 on enable, so a frame of 0 is applied only after the value moves
        // away from 0 and back.
        if(m_frame != m_oldFrame)
        {
            GetComponent<SpriteMeshInstance>().spriteMesh = data.GetValueFormKey(m_categorie)[m_frame];
            GetComponent<SpriteMeshInstance>().UpdateCurrentMesh();
            m_oldFrame = m_frame;
        }
    }
}
