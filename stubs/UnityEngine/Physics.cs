// Stand-in for the Unity engine's physics: Collider and BoxCollider hold their shape and flags; there is no physics world.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public virtual Bounds bounds
        {
            get { return new Bounds(transform != null ? transform.position : Vector3.zero, Vector3.zero); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                if (transform == null)
                {
                    return new Bounds(center, size);
                }
                Vector3 s = transform.lossyScale;
                Vector3 world = new Vector3(size.x * Mathf.Abs(s.x), size.y * Mathf.Abs(s.y), size.z * Mathf.Abs(s.z));
                return new Bounds(transform.TransformPoint(center), world);
            }
        }
    }
}
