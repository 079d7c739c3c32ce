// A plain stand-in for Unity's UnityEngine: only the members this project calls. The host sets
// Camera.main, the screen size and the colliders' bounds.
using System.Collections.Generic;

namespace UnityEngine {
    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Bounds {
        public Vector3 min, max;

        public Bounds(Vector3 center, Vector3 size) {
            min = new Vector3(center.x - size.x / 2, center.y - size.y / 2, center.z - size.z / 2);
            max = new Vector3(center.x + size.x / 2, center.y + size.y / 2, center.z + size.z / 2);
        }
    }

    public struct Color {
        public float a;
    }

    public class Material {
        public Color color;
    }

    public class GameObject {
        private readonly List<Component> components = new List<Component>();

        public T AddComponent<T>() where T : Component, new() {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component {
            return components.Find(c => c is T) as T;
        }
    }

    public class Component {
        public GameObject gameObject;

        public T GetComponent<T>() where T : Component {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component {
    }

    public class Renderer : Component {
        public Material material = new Material();
    }

    public class Collider : Component {
        /// <summary>
        /// Set directly here; in Unity, Collider.bounds is read-only and computed from the
        /// collider's shape and transform.
        /// </summary>
        public Bounds bounds;
        public bool isTrigger;
    }

    public class Collider2D : Component {
        public Bounds bounds;
        public bool isTrigger;
    }

    // An orthographic camera at the world origin looking along +z.
    public class Camera : Component {
        /// <summary>
        /// A settable field here, null until set; in Unity, Camera.main is read-only and finds the
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main;
        public float orthographicSize;

        public Vector3 WorldToScreenPoint(Vector3 position) {
            float scale = Screen.height / (2 * orthographicSize);
            return new Vector3(Screen.width / 2f + position.x * scale, Screen.height / 2f + position.y * scale, position.z);
        }
    }

    public static class Screen {
        public static int width, height;
    }

    public static class Application {
        public static bool isEditor;
    }
}
