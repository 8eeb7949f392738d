// Stand-in for the Unity engine: physics parts as devices that hold what the scripts set (Rigidbody, colliders,
// WheelCollider) and a flat ground plane at y = 0 for Physics.Raycast and WheelCollider.GetGroundHit.
namespace UnityEngine
{
    public sealed class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public Vector3 centerOfMass { get; set; }
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;

        public void WakeUp() { }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }

    public struct JointSpring
    {
        public float spring;
        public float damper;
        public float targetPosition;
    }

    public struct WheelFrictionCurve
    {
        public float stiffness { get; set; }
    }

    public struct WheelHit { }

    public sealed class WheelCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float suspensionDistance { get; set; } = 0.1f;
        public JointSpring suspensionSpring { get; set; }
        public WheelFrictionCurve forwardFriction { get; set; }
        public WheelFrictionCurve sidewaysFriction { get; set; }
        public float motorTorque { get; set; }
        public float brakeTorque { get; set; }
        public float steerAngle { get; set; }
        // Set by the host (nothing turns the wheels here).
        public float rpm { get; set; }

        // On the ground while the wheel is within radius + suspensionDistance above y = 0.
        public bool GetGroundHit(out WheelHit hit)
        {
            hit = new WheelHit();
            return transform.position.y <= radius + suspensionDistance;
        }
    }

    public class Collision
    {
        public Collision(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; private set; }
    }

    public class Physics
    {
        // Hits the ground plane y = 0 when the ray goes down from above it within distance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 o = ray.origin;
            Vector3 d = ray.direction;
            if (o.y < 0f || d.y >= 0f) return false;
            float t = o.y / -d.y;
            if (t > distance) return false;
            hitInfo.point = o + d * t;
            hitInfo.distance = t;
            hitInfo.normal = Vector3.up;
            return true;
        }
    }
}
