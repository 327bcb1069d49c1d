// stands in for the Unity engine: the scene components, assets and attributes that the game uses;
// nothing is drawn or heard, a sound that plays is printed
using System;
using UnityEngine.Events;

namespace UnityEngine
{
    // orthographic, as the game's camera
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// The aspect is fixed in this stub, whereas Unity's camera takes its aspect from the
        /// screen or target size.
        /// </summary>
        public float aspect = 16f / 9;
        public float nearClipPlane = 0.3f;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 center = transform.position;
            return new Vector3(center.x + (position.x - 0.5f) * 2 * orthographicSize * aspect,
                center.y + (position.y - 0.5f) * 2 * orthographicSize, center.z + position.z);
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class Sprite : Object { }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class Canvas : Behaviour { }

    public class TextMesh : Component { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;

        public void Stop() { }

        public void PlayOneShot(AudioClip clip) => Debug.Log(name + " plays " + clip.name + " at pitch " + pitch.ToString("0.00"));
    }

    public class WaitForSeconds
    {
        public WaitForSeconds(float seconds) { }
    }

    public class SerializeField : Attribute { }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The required types are ignored in this stub, so nothing extra is added, whereas Unity's
        /// AddComponent adds them along with the component.
        /// </summary>
        public RequireComponent(Type requiredComponent, Type requiredComponent2 = null) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick;
    }
}
