// Stand-in for the Unity engine: 2D rigid bodies (moved by velocity, forces and gravity; no collision response).
namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public Vector2 velocity;
        public float drag;
        public float mass = 1f;
        public float gravityScale = 1f;

        [System.NonSerialized] Vector2 _force;
        [System.NonSerialized] Vector2? _moveTo;

        public Vector2 position
        {
            get { Vector3 p = transform.position; return new Vector2(p.x, p.y); }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
            else _force += force;
        }

        public void MovePosition(Vector2 position) => _moveTo = position;

        internal void Step(float dt)
        {
            Vector2 force = _force;
            _force = new Vector2(0f, 0f);
            if (_moveTo.HasValue) { position = _moveTo.Value; _moveTo = null; return; }
            if (bodyType == RigidbodyType2D.Static) return;
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity += Physics2D.gravity * gravityScale * dt + force / mass * dt;
                velocity *= 1f / (1f + drag * dt);
            }
            position += velocity * dt;
        }
    }
}
