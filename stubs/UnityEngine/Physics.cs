// Stand-in for the Unity engine: physics parts as devices that hold what the scripts set (Rigidbody, colliders,
// WheelCollider), a flat ground plane at y = 0 for Physics.Raycast and WheelCollider.GetGroundHit, and a plain
// physics step (Physics.Step) that moves wheeled bodies and sends trigger and collision messages.
using System.Collections.Generic;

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
        public bool isTrigger { get; set; }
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
        // Set by the physics step: follows the ground speed while the wheel touches.
        public float rpm { get; set; }

        // On the ground while the wheel is upright and within radius + suspensionDistance above y = 0.
        public bool GetGroundHit(out WheelHit hit)
        {
            hit = new WheelHit();
            return transform.up.y > 0f && transform.position.y <= radius + suspensionDistance;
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
        // A body's mass (kg) and its tyres' grip (m/s² per unit of friction stiffness): the stand-in's own values.
        const float Mass = 250f, ForwardGrip = 150f, SideGrip = 2000f, Gravity = 9.81f;
        // The layer a car is on while it is ghosted (VehicleController.GhostPhysical): it passes through cars.
        const int GhostLayer = 17;
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        // One step before Update: wheeled bodies move, then messages for the boxes that began to overlap.
        internal static void Step(float dt)
        {
            if (dt <= 0f) return;
            List<BoxCollider> boxes = new List<BoxCollider>();
            List<bool> bodies = new List<bool>();
            foreach (Component c in Host.components.ToArray())
            {
                if (c.destroyed || !c.gameObject.activeInHierarchy) continue;
                if (c is Rigidbody body && !body.isKinematic) Move(body, dt);
                if (c is BoxCollider box && box.enabled)
                {
                    boxes.Add(box);
                    bodies.Add(box.GetComponent<Rigidbody>());
                }
            }
            HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    // As in the engine, a pair is only tested when one side has a Rigidbody.
                    if (!bodies[i] && !bodies[j] || !Overlap(boxes[i], boxes[j])) continue;
                    now.Add((boxes[i], boxes[j]));
                    if (!touching.Contains((boxes[i], boxes[j]))) Enter(boxes[i], boxes[j]);
                }
            touching = now;
        }

        internal static void Reset() { touching.Clear(); }

        // A body on its wheels: pushed along its heading by the grounded wheels' motor torque, held back by their
        // brakes (to a stop, never backwards), turned by the front wheels' steer angle; the tyres take out
        // sideways speed up to their grip, so a fast hard turn slides. It falls back onto the ground.
        static void Move(Rigidbody body, float dt)
        {
            Transform t = body.transform;
            Component[] wheels = body.GetComponentsInChildren(typeof(WheelCollider));
            if (wheels.Length == 0) return;
            Vector3 ahead = new Vector3(t.forward.x, 0f, t.forward.z).normalized;
            Vector3 side = new Vector3(ahead.z, 0f, -ahead.x);
            Vector3 v = body.velocity;
            float speed = Vector3.Dot(v, ahead), slide = Vector3.Dot(v, side);
            float push = 0f, brake = 0f, steer = 0f, grip = 0f, sideGrip = 0f, front = 0f, rear = 0f, bottom = float.MaxValue;
            int steering = 0;
            WheelHit hit;
            foreach (WheelCollider w in wheels)
            {
                float z = t.InverseTransformPoint(w.transform.position).z;
                front = Mathf.Max(front, z);
                rear = Mathf.Min(rear, z);
                bottom = Mathf.Min(bottom, w.transform.position.y - w.radius);
                if (!w.enabled || !w.GetGroundHit(out hit)) continue;
                push += w.motorTorque / w.radius;
                brake += Mathf.Abs(w.brakeTorque) / w.radius;
                grip += w.forwardFriction.stiffness * ForwardGrip / wheels.Length;
                sideGrip += w.sidewaysFriction.stiffness * SideGrip / wheels.Length;
                if (z > 0f) { steer += w.steerAngle; steering++; }
            }
            speed += Mathf.Clamp(push / Mass, -grip, grip) * dt;
            speed -= System.Math.Sign(speed) * Mathf.Min(brake / Mass * dt, Mathf.Abs(speed));
            slide -= Mathf.Clamp(slide, -sideGrip * dt, sideGrip * dt);
            float vy = v.y - Gravity * dt;
            if (bottom >= -0.01f && bottom + vy * dt < 0f)
            {
                t.position += Vector3.up * -bottom;
                vy = 0f;
            }
            v = (ahead * speed + side * slide + Vector3.up * vy) * Mathf.Clamp01(1f - body.drag * dt);
            body.velocity = v;
            t.position += v * dt;
            if (steering > 0 && front > rear)
                t.rotation = Quaternion.Euler(0f, speed * (float)System.Math.Tan(steer / steering * Mathf.Deg2Rad) / (front - rear) * Mathf.Rad2Deg * dt, 0f) * t.rotation;
            foreach (WheelCollider w in wheels)
                if (w.GetGroundHit(out hit)) w.rpm = speed * 60f / (2f * Mathf.PI * w.radius);
        }

        // Two boxes began to overlap: a trigger hears of the other collider (both sides, as the engine sends it);
        // two bodies collide, both move on at their common speed along the line between them, and both hear of it.
        static void Enter(BoxCollider a, BoxCollider b)
        {
            if (a.isTrigger || b.isTrigger)
            {
                a.SendMessage("OnTriggerEnter", b);
                b.SendMessage("OnTriggerEnter", a);
                return;
            }
            Rigidbody ra = a.GetComponent<Rigidbody>(), rb = b.GetComponent<Rigidbody>();
            if (ra == null || rb == null || a.gameObject.layer == GhostLayer || b.gameObject.layer == GhostLayer) return;
            Vector3 n = b.transform.position - a.transform.position;
            n = new Vector3(n.x, 0f, n.z).normalized;
            float va = Vector3.Dot(ra.velocity, n), vb = Vector3.Dot(rb.velocity, n);
            float common = ra.isKinematic ? va : rb.isKinematic ? vb : (va + vb) / 2f;
            if (va > vb)
            {
                if (!ra.isKinematic) ra.velocity += n * (common - va);
                if (!rb.isKinematic) rb.velocity += n * (common - vb);
            }
            a.SendMessage("OnCollisionEnter", new Collision(b.gameObject));
            b.SendMessage("OnCollisionEnter", new Collision(a.gameObject));
        }

        // Boxes (centred on their object, size times scale) overlap unless one of their six face axes parts them.
        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3[] ca = Corners(a), cb = Corners(b);
            foreach (Vector3 axis in new[] { a.transform.right, a.transform.up, a.transform.forward, b.transform.right, b.transform.up, b.transform.forward })
            {
                float minA = float.MaxValue, maxA = float.MinValue, minB = float.MaxValue, maxB = float.MinValue;
                for (int i = 0; i < 8; i++)
                {
                    float pa = Vector3.Dot(ca[i], axis), pb = Vector3.Dot(cb[i], axis);
                    minA = Mathf.Min(minA, pa); maxA = Mathf.Max(maxA, pa);
                    minB = Mathf.Min(minB, pb); maxB = Mathf.Max(maxB, pb);
                }
                if (maxA < minB || maxB < minA) return false;
            }
            return true;
        }

        static Vector3[] Corners(BoxCollider box)
        {
            Vector3[] corners = new Vector3[8];
            for (int i = 0; i < 8; i++)
                corners[i] = box.transform.TransformPoint(Vector3.Scale(box.size, new Vector3(i % 2 == 0 ? -0.5f : 0.5f, i / 2 % 2 == 0 ? -0.5f : 0.5f, i < 4 ? -0.5f : 0.5f)));
            return corners;
        }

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
