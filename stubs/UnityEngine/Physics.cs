// A stand-in for the Unity engine (not the engine): bodies, sphere colliders, sound and trails,
// only as far as the game scripts and the example use them. Every body has mass 1.
using System;

namespace UnityEngine
{
    public enum RigidbodyConstraints { None, FreezeRotationZ }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        Vector3 angularVelocity;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
        public Vector3 position => transform.position;
        public Quaternion rotation => transform.rotation;
        public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;
        public void AddRelativeForce(Vector3 force) => AddForce(transform.rotation.Apply(force));

        public void AddTorque(Vector3 torque)
        {
            angularVelocity += torque * Time.deltaTime;
            if (constraints == RigidbodyConstraints.FreezeRotationZ) angularVelocity.z = 0;
        }

        public void MoveRotation(Quaternion rotation) => transform.rotation = rotation;

        // Angular velocity is in radians per second, about the world axes.
        internal void Step()
        {
            if (useGravity) velocity += new Vector3(0, -9.81f, 0) * Time.deltaTime;
            transform.position += velocity * Time.deltaTime;
            if (angularVelocity.magnitude > 0)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * Time.deltaTime * 180 / Mathf.PI, angularVelocity) * transform.rotation;
        }
    }

    // A sphere around the object's position.
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Collision
    {
        public readonly GameObject gameObject;
        internal Collision(GameObject other) => gameObject = other;
    }

    public class AudioSource : Component
    {
        public void Play() => Console.WriteLine($"sound: {gameObject.name}");
    }

    public struct Material
    {
        public Color color;
    }

    public class TrailRenderer : Component
    {
        public Material material;
        public float time;
    }
}
