// Stand-in for the Unity engine's assets: Material, Shader, Texture, Texture2D, Font, AudioClip
// and Unity's own Sprite. They hold their state; the renderer stand-in draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// Any name gets a shader, made once and kept; Unity gives null for a name it can't find.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader s;
            if (!shaders.TryGetValue(name, out s))
                shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Texture mainTexture;
        public Color color = Color.white;

        public bool HasProperty(string propertyName)
        {
            return propertyName == "_Color" || propertyName == "_MainTex" || properties.ContainsKey(propertyName);
        }

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            properties[propertyName + "_Offset"] = offset;
        }

        /// <summary>
        /// The shader argument is dropped here, unlike Unity.
        /// </summary>
        public Material(Shader shader)
        {
        }

    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Font : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
        public Rect rect;
        public Texture2D texture;
    }
}
