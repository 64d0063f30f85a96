// A stand-in for the Unity engine, which can't be had here: its objects, components and prefab cloning,
// with only the members that the game's scripts call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Clones a GameObject with its children and components, as Unity does for a prefab: each reference
        // inside the clone that pointed into the original points at its clone instead.
        public static Object Instantiate(Object original)
        {
            Dictionary<Object, Object> clones = new Dictionary<Object, Object>();
            // Unity clones any Object and names the clone "name(Clone)". This stub takes only a
            // GameObject, throws on anything else, and leaves the name unchanged. Fields that are
            // not Objects, such as lists, stay shared with the original, whereas Unity copies
            // them.
            GameObject clone = Clone((GameObject)original, clones);

            foreach (Object copy in clones.Values)
            {
                for (Type type = copy.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        Object value = field.GetValue(copy) as Object;
                        if (value != null && clones.ContainsKey(value)) field.SetValue(copy, clones[value]);
                    }
                }
            }

            return clone;
        }

        // The loaded level's behaviours of that type.
        public static Object[] FindObjectsOfType(Type type)
        {
            // Unity's FindObjectsOfType also finds GameObjects and other components, but this stub
            // searches only the loaded level's behaviours.
            return Engine.Behaviours.FindAll(type.IsInstanceOfType).ToArray();
        }

        static GameObject Clone(GameObject original, Dictionary<Object, Object> clones)
        {
            GameObject clone = (GameObject)original.MemberwiseClone();
            clone.components = new List<Component>();
            clones[original] = clone;

            foreach (Component component in original.components)
                clones[component] = clone.Add((Component)component.MemberwiseClone());

            clone.transform.children = original.transform.children.ConvertAll(child => Clone(child.gameObject, clones).transform);
            return clone;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        public string tag = "Untagged";

        public bool activeSelf { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            AddComponent<Transform>();
        }

        public Transform transform { get { return GetComponent<Transform>(); } }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T) return (T)component;
            }

            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Add(new T());
        }

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Engine.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        // This object's components of type T, then its children's, depth first.
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<T> found = new List<T>();

            foreach (Component component in gameObject.components)
            {
                if (component is T) found.Add((T)component);
            }

            // Children on inactive objects are searched too, unlike Unity's
            // GetComponentsInChildren with no argument, which skips them.
            foreach (Transform child in transform.children)
                found.AddRange(child.GetComponentsInChildren<T>());

            return found.ToArray();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();

        Transform parentTransform;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        // Keeps the local position and rotation.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // Unity's parent setter keeps the world position, while this one keeps the local
                // values.
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }

        public Vector3 up { get { return rotation * new Vector3(0, 1, 0); } }

        // Turns forward towards the target, with up kept above it.
        public void LookAt(Transform target)
        {
            Vector3 direction = target.position - position;
            float yaw = (float)(Math.Atan2(direction.x, direction.z) * 180 / Math.PI);
            float pitch = (float)(-Math.Asin(direction.y / direction.magnitude) * 180 / Math.PI);

            rotation = Quaternion.AngleAxis(yaw, new Vector3(0, 1, 0)) * Quaternion.AngleAxis(pitch, new Vector3(1, 0, 0));
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;

        bool instanced;

        // As in Unity, reading material first gives this renderer its own copy of the shared material, and
        // setting it shares the one given.
        public Material material
        {
            get
            {
                if (!instanced) sharedMaterial = new Material { name = sharedMaterial.name + " (Instance)", color = sharedMaterial.color };
                instanced = true;
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                instanced = false;
            }
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;

        public void SetColor(string propertyName, Color value)
        {
            if (propertyName == "_Color") color = value;
        }
    }

    public class AudioClip : Object
    {
    }

    // Stands in for a speaker: a clip played is written to the console.
    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("sound " + clip.name);
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }
}
