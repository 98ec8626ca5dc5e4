// Stand-in for the Unity engine, which can't run here: the objects, components and values that the
// plug-in touches. The loaded scene is a plain table of objects by their full hierarchy path.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public static implicit operator bool(Object exists) => exists is not null;

        public static void DestroyImmediate(Object obj)
        {
            if (obj is Component component)
                component.gameObject.components.Remove(component);
        }
    }

    public class GameObject : Object
    {
        internal static readonly Dictionary<string, GameObject> Scene = new();
        internal readonly List<Component> components = new();

        public static GameObject Find(string name) => Scene.GetValueOrDefault(name);

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// As in Unity, an object holds one Graphic at most: adding a second gives null.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            if (typeof(UI.Graphic).IsAssignableFrom(typeof(T)) && GetComponent<UI.Graphic>())
                return null;
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public class RectTransform : Component
    {
        public Vector2 offsetMin { get; set; }
    }

    public record struct Vector2(float x, float y)
    {
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public override string ToString() => $"({x}, {y})";
    }

    public record struct Color(float r, float g, float b, float a);
}

namespace UnityEngine.UI
{
    public abstract class Graphic : Component
    {
        public Color color { get; set; }
    }

    public class Image : Graphic
    {
    }

    public class RawImage : Graphic
    {
    }
}

namespace UnityEngine.Assertions
{
    // Placeholder: the plug-in imports this namespace and uses nothing of it.
    public static class Assert
    {
    }
}

namespace UnityEngine.SceneManagement
{
    // Placeholder: the plug-in imports this namespace and uses nothing of it.
    public static class SceneManager
    {
    }
}
