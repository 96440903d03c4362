// Stand-in for Anima2D (not the real thing): sprite meshes and their instances. Nothing is drawn.
using UnityEngine;

namespace Anima2D
{
    // An asset named after what it shows.
    public class SpriteMesh : ScriptableObject { }

    public class SpriteMeshInstance : MonoBehaviour
    {
        public SpriteMesh spriteMesh;
        public Color color = Color.white;

        // The mesh shown is always spriteMesh's; there is nothing to rebuild.
        public void UpdateCurrentMesh() { }
    }
}
