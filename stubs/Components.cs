// Stand-in for the game engine's components and assets (UnityEngine): textures, sounds, materials,
// GUI elements, a sphere-collider physics and a camera. Nothing is drawn or heard: each keeps what it
// was last told, so that a run can see it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class GUISkin : Object { }
    public class TextAsset : Object { public string text; }

    public class AudioClip : Object
    {
        public float length;   // seconds; set by the host
    }

    public class Material : Object
    {
        public Color color;
        Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();

        public Material() { }
        public Material(Material source) { color = source.color; }

        public void SetTexture(string propertyName, Texture texture) { mTextures[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { Texture t; mTextures.TryGetValue(propertyName, out t); return t; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class Projector : Component { public Material material; }

    public class GUIText : Component { public string text = ""; }

    public class GUITexture : Component
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;   // set by the host

        // The point lies in the rectangle at transform.position (a fraction of the screen) offset by pixelInset.
        public bool HitTest(Vector3 screenPosition)
        {
            float x = transform.position.x * Screen.width + pixelInset.x;
            float y = transform.position.y * Screen.height + pixelInset.y;
            return screenPosition.x >= x && screenPosition.x <= x + pixelInset.width
                && screenPosition.y >= y && screenPosition.y <= y + pixelInset.height;
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float pitch = 1f;
        public bool mute;
        public bool isPlaying;
        public AudioClip lastPlayed;

        public void Play() { isPlaying = true; lastPlayed = clip; }
        public void Play(ulong delay) { Play(); }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { lastPlayed = clip; }
    }

    public class Animation : Component
    {
        public void Play() { }
    }

    public enum ForceMode { Force }

    // A woken body turns by the torque it was given and comes to rest at the next physics step.
    public class Rigidbody : Component
    {
        internal bool mSleeping;
        internal Vector3 mTorque;

        public void Sleep() { mSleeping = true; }
        public void WakeUp() { mSleeping = false; }
        public bool IsSleeping() { return mSleeping; }
        public void AddForce(Vector3 force, ForceMode mode) { }
        public void AddTorque(Vector3 torque) { mTorque += torque; }

        internal void Step()
        {
            transform.Rotate(mTorque);
            mTorque = Vector3.zero;
            mSleeping = true;
            Engine.SendMessage(gameObject, "OnCollisionEnter", false);
        }
    }

    // A sphere of the radius that the host sets, around its transform.
    public class Collider : Component { public float radius = 0.5f; }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit { public Collider collider; }

    public struct Plane
    {
        public Vector3 normal;
        float mDistance;

        public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; mDistance = -Vector3.Dot(normal, inPoint); }

        public bool Raycast(Ray ray, out float enter)
        {
            float along = Vector3.Dot(ray.direction, normal);
            enter = along == 0 ? 0 : -(Vector3.Dot(ray.origin, normal) + mDistance) / along;
            return along != 0 && enter > 0;
        }
    }

    public static class Physics
    {
        // The nearest collider that the ray meets.
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (GameObject go in Engine.LiveObjects())
            {
                Collider c = go.GetComponent<Collider>();
                if (!c) continue;
                Vector3 toCentre = c.transform.position - ray.origin;
                float along = Vector3.Dot(toCentre, ray.direction);
                float miss = Vector3.Dot(toCentre, toCentre) - along * along;
                if (along > 0 && miss <= c.radius * c.radius && along < nearest)
                {
                    nearest = along;
                    hit.collider = c;
                }
            }
            return hit.collider;
        }
    }

    // A perspective of a fixed vertical field of view (60 degrees), looking along its transform's forward.
    public class Camera : Component
    {
        public static Camera main { get { return (Camera)FindObjectOfType(typeof(Camera)); } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = (float)Math.Tan(Math.PI / 6);
            float x = (2 * position.x / Screen.width - 1) * tan * Screen.width / Screen.height;
            float y = (2 * position.y / Screen.height - 1) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }
    }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }

    public static class GUI
    {
        // The texts that OnGUI drew in the last frame.
        public static List<string> labels = new List<string>();

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
        public static void Label(Rect position, GUIContent content) { labels.Add(content.text); }
        public static void EndScrollView() { }
    }

    public class WaitForSeconds
    {
        internal float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    // The host's bundles, by name.
    public class AssetBundle : Object
    {
        Dictionary<string, Object> mAssets;

        public AssetBundle(Dictionary<string, Object> assets) { mAssets = assets; }

        public Object Load(string name) { Object o; mAssets.TryGetValue(name, out o); return o; }
        public void Unload(bool unloadAllLoadedObjects) { mAssets.Clear(); }
    }

    // The stand-in's network: every request is recorded in order, and is done at once; its bundle
    // is the one that the host serves for that address.
    public class WWW
    {
        public static List<string> requests = new List<string>();

        public AssetBundle assetBundle;

        public WWW(string url)
        {
            requests.Add(url);
            if (Engine.bundleServer != null) assetBundle = Engine.bundleServer(url);
        }

        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
    }
}
