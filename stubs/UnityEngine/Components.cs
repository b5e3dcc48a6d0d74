// Stand-in for Unity's built-in components: physics (Rigidbody, SphereCollider, Physics.Raycast),
// the camera's projection, and state-only rendering, sound, particles and animation (nothing is
// drawn or heard; each keeps what the scripts set so that it can be read back).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Component { }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision2D { }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider.transform;
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>The nearest active sphere collider that the ray passes through.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            // Only sphere colliders are tested, each with its radius scaled by the largest
            // absolute axis of lossyScale. Unity's Raycast also hits box, capsule, mesh and other
            // collider shapes.
            hitInfo = default;
            bool found = false;
            foreach (SphereCollider sphere in Engine.FindAll<SphereCollider>())
            {
                Vector3 scale = sphere.transform.lossyScale;
                float r = sphere.radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
                Vector3 toCentre = sphere.transform.position - ray.origin;
                float along = Vector3.Dot(toCentre, ray.direction);
                float offSquared = Vector3.Dot(toCentre, toCentre) - along * along;
                if (offSquared > r * r) continue;
                float d = along - (float)Math.Sqrt(r * r - offSquared);
                // When the ray starts inside a sphere, the far side of that sphere counts as the
                // hit. Unity's Raycast does not detect a collider that contains the ray's origin.
                if (d < 0) d = along + (float)Math.Sqrt(r * r - offSquared);
                if (d < 0 || (found && d >= hitInfo.distance)) continue;
                found = true;
                hitInfo = new RaycastHit { collider = sphere, point = ray.GetPoint(d), distance = d };
            }
            return found;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.FindAll<Camera>())
                    if (c.tag == "MainCamera") return c;
                return null;
            }
        }

        float TanHalf => (float)Math.Tan(fieldOfView * Math.PI / 360);
        float Aspect => (float)Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 local = new Vector3((2 * pos.x / Screen.width - 1) * TanHalf * Aspect, (2 * pos.y / Screen.height - 1) * TanHalf, 1);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((local.x / (local.z * TanHalf * Aspect) + 1) / 2 * Screen.width,
                (local.y / (local.z * TanHalf) + 1) / 2 * Screen.height, local.z);
        }
    }

    public class Material
    {
        public Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : new Color(0, 0, 0, 0);
    }

    public class Renderer : Component
    {
        public Material material = new Material();
        public Material sharedMaterial { get => material; set => material = value; }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class TrailRenderer : Renderer
    {
        /// <summary>
        /// The body is empty because no trail points are kept here. In Unity, Clear removes the
        /// trail's points.
        /// </summary>
        public void Clear() { }
    }

    public enum TextAnchor { MiddleCenter }

    public class TextMesh : Component
    {
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color color;
        public string text;
    }

    public class AudioSource : Behaviour
    {
        enum State { Stopped, Playing, Paused }
        State state;
        public float volume = 1f;
        public int plays;

        public bool isPlaying => state == State.Playing;
        public void Play() { state = State.Playing; plays++; }
        public void Stop() => state = State.Stopped;
        public void Pause() { if (state == State.Playing) state = State.Paused; }
        public void UnPause() { if (state == State.Paused) state = State.Playing; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public List<string> triggers = new List<string>();
        public Dictionary<string, int> parameters = new Dictionary<string, int>();

        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out int v) && v != 0;
    }
}
