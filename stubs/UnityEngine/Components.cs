// Stand-in for UnityEngine's built-in components and assets as plain state: colliders, renderer, particles, camera, audio, material.
namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        [field: SerializeField] public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider { [field: SerializeField] public Vector3 size { get; set; } }

    public class Renderer : Component { [field: SerializeField] public Material sharedMaterial { get; set; } }

    public class ParticleSystem : Component { }

    public class Material : Object { public int renderQueue { get; set; } }

    // No projection: screen and world coordinates are the same here.
    public class Camera : Behaviour { public Vector3 ScreenToWorldPoint(Vector3 position) { return position; } }

    // Audio plays nothing.
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        [field: SerializeField] public bool mute { get; set; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }
}
