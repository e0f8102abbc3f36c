// Stand-in for the Unity engine's assets and built-in components (Material, Texture, Sprite,
// AudioClip, MeshRenderer, SpriteRenderer, TextMesh, Camera, AudioSource, Animator, Collider,
// BoxCollider, Physics, RaycastHit): only the members the game's scripts and the host call. Nothing
// is drawn or heard; sounds and animations are logged.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Texture mainTexture;

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public void SetColor(string property, Color color) => colors[property] = color;

        public Color GetColor(string property) => colors.TryGetValue(property, out Color color) ? color : default;
    }

    public class MeshRenderer : Component
    {
        public Material sharedMaterial;
        bool ownMaterial;

        /// <summary>The renderer's own copy of its material, made at first use.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    sharedMaterial = new Material(sharedMaterial);
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
        }

        internal override void Cloned() => ownMaterial = false;

        /// <summary>A unit mesh: the box is the object's world scale.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds { size = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) };
            }
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() => Console.WriteLine($"sound: {clip?.name} (volume {AudioListener.volume:0.##})");
    }

    public class Animator : Behaviour
    {
        public void Play(string stateName, int layer, float normalizedTime) => Console.WriteLine("animation: " + stateName);
    }

    /// <summary>A perspective camera (vertical field of view) over the whole screen.</summary>
    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public float fieldOfView = 60;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main => Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
                                                   .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        float Focal => (float)(Screen.height / 2.0 / Math.Tan(fieldOfView * Math.PI / 360.0));

        /// <summary>Pixels from the bottom left; z is the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(Screen.width / 2f + p.x / p.z * Focal, Screen.height / 2f + p.y / p.z * Focal, p.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var direction = new Vector3((position.x - Screen.width / 2f) / Focal, (position.y - Screen.height / 2f) / Focal, 1);
            return new Ray(transform.position, transform.rotation * direction);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    /// <summary>Its world box is centred on the object, sized by size and the object's world scale.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal (Vector3 min, Vector3 max) Box()
        {
            Vector3 s = Vector3.Scale(transform.lossyScale, size);
            var half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2;
            return (transform.position - half, transform.position + half);
        }

        internal bool Overlaps(BoxCollider other)
        {
            (Vector3 a0, Vector3 a1) = Box();
            (Vector3 b0, Vector3 b1) = other.Box();
            return a0.x < b1.x && b0.x < a1.x && a0.y < b1.y && b0.y < a1.y && a0.z < b1.z && b0.z < a1.z;
        }

        /// <summary>The distance along the ray to the box, or null when it misses.</summary>
        internal float? Hit(Ray ray)
        {
            (Vector3 min, Vector3 max) = Box();
            float near = 0, far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                float t0 = (lo[i] - o[i]) / d[i], t1 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t0, t1));
                far = Math.Min(far, Math.Max(t0, t1));
            }
            return near <= far ? near : null;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>The nearest active box on the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            foreach (BoxCollider box in Engine.Boxes())
            {
                float? distance = box.Hit(ray);
                if (distance != null && (hitInfo.collider == null || distance < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { collider = box, distance = distance.Value };
                }
            }
            return hitInfo.collider != null;
        }
    }
}
