// Stand-in for the Unity engine assets Texture, Texture2D, TextureWrapMode, Sprite, Shader, Material and AudioClip, written from the game's calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    // Pixels are kept in memory, rows bottom to top, starting transparent black.
    public sealed class Texture2D : Texture
    {
        private Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        // Outside the texture, coordinates wrap (Repeat) or stick to the edge (Clamp).
        public Color GetPixel(int x, int y)
        {
            if (pixels.Length == 0)
                return new Color(0f, 0f, 0f, 0f);
            return pixels[Wrap(y, height) * width + Wrap(x, width)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && x < width && y >= 0 && y < height)
                pixels[y * width + x] = color;
        }

        public Color[] GetPixels()
        {
            return (Color[])pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            System.Array.Copy(colors, pixels, pixels.Length);
        }

        // Pixels are read straight from memory, so there is nothing to upload.
        public void Apply()
        {
        }

        private int Wrap(int i, int size)
        {
            if (wrapMode == TextureWrapMode.Repeat)
                return ((i % size) + size) % size;
            return i < 0 ? 0 : i >= size ? size - 1 : i;
        }
    }

    // A sprite always has a texture: a blank sprite an empty one.
    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; } = new Texture2D(0, 0);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture };
        }
    }

    public sealed class Shader : Object
    {
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    // Colour white and named textures; "_MainTex" is mainTexture.
    public class Material : Object
    {
        [SerializeField] private Shader m_Shader;
        [SerializeField] private Color m_Color = Color.white;
        private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material(Shader shader)
        {
            m_Shader = shader;
        }

        // A copy of source, as the renderer's own instance of a shared material.
        internal Material(Material source)
        {
            name = source.name + " (Instance)";
            m_Shader = source.m_Shader;
            m_Color = source.m_Color;
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public Texture mainTexture
        {
            get { return textures.TryGetValue("_MainTex", out Texture t) ? t : null; }
            set { SetTexture("_MainTex", value); }
        }

        public void SetTexture(string name, Texture value)
        {
            textures[name] = value;
        }
    }

    public sealed class AudioClip : Object
    {
    }
}
