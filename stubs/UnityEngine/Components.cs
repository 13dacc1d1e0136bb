// A stand-in for the Unity engine: the built-in components src/ uses (physics, animation, sound, sprites, UI).
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        internal Vector2 force;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public void AddForce(Vector2 f) => force += f;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal bool Overlaps(Vector2 center, float r) => Vector2.Distance(transform.position, center) <= radius + r;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct AnimatorStateInfo
    {
        /// <summary>
        /// Every state lasts 1 second in this stub, whereas Unity reports the length of the state
        /// actually playing.
        /// </summary>
        public float length => 1;
    }

    public class Animator : Behaviour
    {
        public string trigger;

        public void SetTrigger(string name) => trigger = name;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }

    public class Renderer : Component
    {
        public bool isVisible;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Texture2D : Object
    {
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
    }
}
