// Stand-in for the Edelweiss decal system asset (a renderer, not rebuilt): the containers add their mesh renderer to a
// child object when they start; the renderer, projector and group types are empty components.
using UnityEngine;

namespace Edelweiss.DecalSystem
{
    public class DecalsMeshRenderer : MonoBehaviour
    {
    }

    public class SkinnedDecalsMeshRenderer : MonoBehaviour
    {
    }

    public class DecalProjectorComponent : MonoBehaviour
    {
    }

    public class DecalProjectorGroup : MonoBehaviour
    {
    }

    public class SkinnedDecalProjectorComponent : MonoBehaviour
    {
    }

    public class SkinnedDecalProjectorGroup : MonoBehaviour
    {
    }

    public class Decals : MonoBehaviour
    {
        private void Start()
        {
            GameObject child = new GameObject("Decals Mesh Renderer");
            child.transform.SetParent(transform);
            AddDecalsMeshRendererComponentToGameObject(child);
        }

        protected virtual DecalsMeshRenderer AddDecalsMeshRendererComponentToGameObject(GameObject a_GameObject)
        {
            return a_GameObject.AddComponent<DecalsMeshRenderer>();
        }
    }

    public class SkinnedDecals : MonoBehaviour
    {
        private void Start()
        {
            GameObject child = new GameObject("Skinned Decals Mesh Renderer");
            child.transform.SetParent(transform);
            AddSkinnedDecalsMeshRendererComponentToGameObject(child);
        }

        protected virtual SkinnedDecalsMeshRenderer AddSkinnedDecalsMeshRendererComponentToGameObject(GameObject a_GameObject)
        {
            return a_GameObject.AddComponent<SkinnedDecalsMeshRenderer>();
        }
    }
}
