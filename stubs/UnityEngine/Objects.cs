// A plain stand-in for the Unity engine: game objects, their components and the transform
// hierarchy. Nothing is drawn or heard; each component keeps the values that the scripts set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy =>
            activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Deactivating stops the coroutines of the object's behaviours, as in Unity.</summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (!value) Engine.Routines.RemoveAll(routine => routine.Owner.gameObject == this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour) Engine.Behaviours.Add(behaviour);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>The first active object of the current scene with that name, or null.</summary>
        public static GameObject Find(string name) =>
            Engine.Objects.FirstOrDefault(found => found.name == name && found.activeInHierarchy);
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>A child's world pose is its parent's combined with its local one.</summary>
    public class Transform : Component
    {
        Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : parent.rotation.inverse * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : parent.rotation.inverse * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 right => rotation * Vector3.right;
        public Vector3 forward => rotation * Vector3.forward;

        /// <summary>Keeps the world pose.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parent = newParent;
            position = worldPosition;
            rotation = worldRotation;
        }

        /// <summary>Turns about the transform's own axes.</summary>
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

        /// <summary>Points forward at the target, upright about the world's y axis, the only up that
        /// the scripts pass.</summary>
        public void LookAt(Transform target, Vector3 worldUp)
        {
            Vector3 to = target.position - position;
            float level = MathF.Sqrt(to.x * to.x + to.z * to.z);
            eulerAngles = new Vector3(MathF.Atan2(-to.y, level), MathF.Atan2(to.x, to.z), 0) * (180 / MathF.PI);
        }
    }

    public class RectTransform : Transform { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Runs the routine at once up to its first yield; the engine's frames go on with it.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Routine running = new Routine { Owner = this, Body = routine };
            Engine.Routines.Add(running);
            running.Step();
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    class Routine
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Body;
        internal double Due;

        internal void Step()
        {
            if (!Body.MoveNext()) { Engine.Routines.Remove(this); return; }
            // Any other yield waits for the next frame.
            Due = Engine.Clock + (Body.Current is WaitForSeconds wait ? wait.seconds : 1e-4);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    /// <summary>The only ground is a flat floor at height 0.</summary>
    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        public void Move(Vector3 motion)
        {
            if (!enabled) return;
            Vector3 moved = transform.position + motion;
            isGrounded = moved.y < 0;
            if (isGrounded) moved.y = 0;
            transform.position = moved;
        }
    }

    public class Camera : Behaviour
    {
        public float farClipPlane = 1000;
        public Color backgroundColor;
    }

    public class AudioClip
    {
        public string name;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop, mute, playOnAwake = true;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Material
    {
        public Vector2 mainTextureOffset;
    }
}
