// Stand-in for small Unity types: LogType, physics callbacks' argument types, assets (TextAsset,
// Sprite, Texture, AudioClip), CanvasGroup, a silent AudioSource and the editor's attributes
// (AddComponentMenu, RequireComponent, Range).
using System;
using System.Text;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception,
    }

    public class Collision
    {
    }

    public class Collider : Component
    {
    }

    public class TextAsset : Object
    {
        private readonly byte[] mBytes;

        public TextAsset(byte[] bytes) { mBytes = bytes; }

        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text)) { }

        public byte[] bytes { get { return mBytes; } }

        public string text { get { return Encoding.UTF8.GetString(mBytes); } }
    }

    /// <summary>Art is not part of the slice: a sprite is a blank placeholder with a name.</summary>
    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }

    /// <summary>Plays nothing: the console host has no sound.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;

        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        /// <summary>AddComponent adds the required component first when the object lacks it, as in Unity.</summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
