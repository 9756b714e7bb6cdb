// Stand-in for the Unity engine: 2D colliders (axis-aligned boxes and circles).
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        static int s_nextId;
        internal readonly int _id = ++s_nextId;

        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal Vector2 Center
        {
            get
            {
                Vector3 s = transform.lossyScale, p = transform.position;
                return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
            }
        }
        // World radius for circles, -1 for boxes.
        internal virtual float Radius => -1f;
        internal virtual Vector2 HalfSize => new Vector2(0f, 0f);
        internal bool Live => this != null && enabled && gameObject.activeInHierarchy;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 HalfSize
        {
            // Boxes stay axis-aligned whatever the Transform's rotation. Unity's BoxCollider2D
            // turns with its Transform.
            get { Vector3 s = transform.lossyScale; return new Vector2(size.x * System.MathF.Abs(s.x) / 2f, size.y * System.MathF.Abs(s.y) / 2f); }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float Radius
        {
            get { Vector3 s = transform.lossyScale; return radius * System.MathF.Max(System.MathF.Abs(s.x), System.MathF.Abs(s.y)); }
        }
    }
}
