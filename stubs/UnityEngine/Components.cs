// Stand-in for Unity: the built-in components that the scripts get (Animator, renderers, Rigidbody2D, UI Text) and sprites.
using System.Linq;

namespace UnityEngine
{
    public class Animator : Component
    {
        public string state;
        public void Play(string stateName) => state = stateName;
        public void SetTrigger(string name) { } // no animator controller here, so a trigger leads to no state
        public static int StringToHash(string name) => name.Aggregate(17, (h, c) => h * 31 + c);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    /// <summary>
    /// A struct here, unlike Unity's Material class; copies share no colour.
    /// </summary>
    public struct Material
    {
        public Color color;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public int sortingOrder;
    }

    public class Sprite : Object { }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        internal Vector2? target;
        public Vector2 position => transform.position;
        public void MovePosition(Vector2 position) => target = position;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
