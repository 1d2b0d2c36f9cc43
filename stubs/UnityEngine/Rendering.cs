// Stand-in for the engine's rendering (Camera, materials, textures, Screen buffer, ...): values kept, nothing drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Named values, kept in two lists so that Instantiate copies them.</summary>
    [Serializable]
    internal class ValueTable
    {
        public List<string> names = new List<string>();
        public List<object> values = new List<object>();

        public void Set(string name, object value)
        {
            int i = names.IndexOf(name);
            if (i >= 0)
            {
                values[i] = value;
            }
            else
            {
                names.Add(name);
                values.Add(value);
            }
        }

        public T Get<T>(string name, T fallback)
        {
            int i = names.IndexOf(name);
            return i >= 0 && values[i] is T v ? v : fallback;
        }

        public void CopyFrom(ValueTable other)
        {
            names = new List<string>(other.names);
            values = new List<object>(other.values);
        }
    }

    [Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1,
        DepthNormals = 2,
        MotionVectors = 4
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;
        public float depth;
        public RenderTexture targetTexture;
        public DepthTextureMode depthTextureMode;

        /// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }

        public int pixelWidth
        {
            get { return targetTexture != null ? targetTexture.width : Screen.width; }
        }

        public int pixelHeight
        {
            get { return targetTexture != null ? targetTexture.height : Screen.height; }
        }

        public void RemoveAllCommandBuffers()
        {
        }
    }

    public enum LightShadows
    {
        None,
        Hard,
        Soft
    }

    public sealed class Light : Behaviour
    {
        public LightShadows shadows;
        public float intensity = 1f;
    }

    public class Renderer : Component
    {
        [SerializeField] Material[] m_Materials = new Material[0];
        // Whether m_Materials are this renderer's own copies; a clone makes its own again.
        [Engine.NotCopied] bool ownsMaterials;

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0)
                    m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        /// <summary>The renderer's own copies of its materials, made on first use so that the
        /// shared ones stay as they are.</summary>
        public Material[] materials
        {
            get
            {
                if (!ownsMaterials)
                {
                    m_Materials = m_Materials.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
                    ownsMaterials = true;
                }
                return (Material[])m_Materials.Clone();
            }
            set
            {
                sharedMaterials = value;
                ownsMaterials = true;
            }
        }

        public Material material
        {
            get
            {
                Material[] all = materials;
                return all.Length > 0 ? all[0] : null;
            }
            set
            {
                sharedMaterial = value;
                ownsMaterials = true;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class Mesh : Object
    {
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();

        /// <summary>Every name is found: the stand-in has no shader files to miss.</summary>
        public static Shader Find(string name)
        {
            Shader s;
            if (!known.TryGetValue(name, out s))
            {
                s = new Shader { name = name };
                known[name] = s;
            }
            return s;
        }
    }

    public class Material : Object
    {
        ValueTable properties = new ValueTable();

        public Shader shader;

        // For Instantiate, which fills the fields itself.
        Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            properties.CopyFrom(source.properties);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        // A colour the material was never given reads white, a shader's usual default.
        public Color GetColor(string name)
        {
            return properties.Get(name, Color.white);
        }

        public void SetColor(string name, Color value)
        {
            properties.Set(name, value);
        }

        public void SetFloat(string name, float value)
        {
            properties.Set(name, value);
        }
    }

    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear
    }

    public enum TextureWrapMode
    {
        Repeat,
        Clamp
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGBAHalf = 17
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        Default = 7
    }

    /// <summary>A picture kept as plain pixels (row 0 at the bottom), stored only once written.</summary>
    public class Texture : Object
    {
        int widthField;
        int heightField;
        Color[] pixels;
        // The colour of every pixel while none has been written.
        Color fill = Color.white;

        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode;
        public int anisoLevel = 1;

        // For Instantiate, which fills the fields itself.
        internal Texture()
        {
        }

        internal Texture(int width, int height, Color fill)
        {
            widthField = Math.Max(0, width);
            heightField = Math.Max(0, height);
            this.fill = fill;
        }

        public int width
        {
            get { return widthField; }
        }

        public int height
        {
            get { return heightField; }
        }

        internal bool Uniform
        {
            get { return pixels == null; }
        }

        internal Color FillColor
        {
            get { return fill; }
        }

        internal Color Pixel(int x, int y)
        {
            if (x < 0 || y < 0 || x >= widthField || y >= heightField)
                return Color.clear;
            return pixels == null ? fill : pixels[y * widthField + x];
        }

        internal void Put(int x, int y, Color c)
        {
            if (x < 0 || y < 0 || x >= widthField || y >= heightField)
                return;
            if (pixels == null)
            {
                pixels = new Color[widthField * heightField];
                for (int i = 0; i < pixels.Length; i++)
                    pixels[i] = fill;
            }
            pixels[y * widthField + x] = c;
        }

        internal void FillAll(Color c)
        {
            fill = c;
            pixels = null;
        }

        /// <summary>Copies a w by h block at (srcX, srcY) of another picture, or of the screen when
        /// from is null, to (destX, destY).</summary>
        internal void CopyFrom(Texture from, int srcX, int srcY, int w, int h, int destX, int destY)
        {
            Func<int, int, Color> read = from == null ? (Func<int, int, Color>)Screen.GetPixel : from.Pixel;
            bool uniform = from == null ? Screen.Uniform : from.Uniform;
            int sourceWidth = from == null ? Screen.width : from.width;
            int sourceHeight = from == null ? Screen.height : from.height;
            bool inside = srcX >= 0 && srcY >= 0 && srcX + w <= sourceWidth && srcY + h <= sourceHeight;
            bool whole = destX <= 0 && destY <= 0 && destX + w >= widthField && destY + h >= heightField;
            if (uniform && inside && whole)
            {
                FillAll(read(srcX, srcY));
                return;
            }
            for (int j = 0; j < h; j++)
                for (int i = 0; i < w; i++)
                {
                    int dx = destX + i;
                    int dy = destY + j;
                    if (dx >= 0 && dy >= 0 && dx < widthField && dy < heightField)
                        Put(dx, dy, read(srcX + i, srcY + j));
                }
        }
    }

    public sealed class Texture2D : Texture
    {
        public TextureFormat format { get; private set; }

        Texture2D()
        {
        }

        // A new texture reads white until something is written.
        public Texture2D(int width, int height) : base(width, height, Color.white)
        {
            format = TextureFormat.RGBA32;
        }

        public Color GetPixel(int x, int y)
        {
            // Off the texture, a read wraps round or stops at the edge, by the wrap mode.
            if (width == 0 || height == 0)
                return Color.clear;
            if (wrapMode == TextureWrapMode.Clamp)
                return Pixel(Mathf.Clamp(x, 0, width - 1), Mathf.Clamp(y, 0, height - 1));
            return Pixel(((x % width) + width) % width, ((y % height) + height) % height);
        }

        /// <summary>There is no graphics card to upload to: the pixels are already in place.</summary>
        public void Apply()
        {
        }

        /// <summary>Copies the block source of the active render texture, or of the screen when
        /// none is active, to (destX, destY) of this texture.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            CopyFrom(RenderTexture.active, (int)source.x, (int)source.y, (int)source.width, (int)source.height, destX, destY);
        }
    }

    public class RenderTexture : Texture
    {
        /// <summary>The texture ReadPixels reads from; null means the screen.</summary>
        public static RenderTexture active { get; set; }

        RenderTexture()
        {
        }

        // A render texture starts cleared to black.
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : base(width, height, Color.black)
        {
        }
    }

    public static class Graphics
    {
        /// <summary>Copies source's pixels to dest, scaled to its size by nearest pixel; a null
        /// dest is the screen.</summary>
        public static void Blit(Texture source, RenderTexture dest)
        {
            if (source == null)
                return;
            if (source.Uniform)
            {
                if (dest != null)
                    dest.FillAll(source.FillColor);
                else
                    Screen.Fill(source.FillColor);
                return;
            }
            int w = dest != null ? dest.width : Screen.width;
            int h = dest != null ? dest.height : Screen.height;
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    Color c = source.Pixel(x * source.width / w, y * source.height / h);
                    if (dest != null)
                        dest.Put(x, y, c);
                    else
                        Screen.SetPixel(x, y, c);
                }
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
        }
    }

    public sealed class Font : Object
    {
    }

    /// <summary>The screen: its size and a plain buffer of what it shows, which the host may fill
    /// and a screenshot reads. It shows mid grey until the host says otherwise.</summary>
    public static class Screen
    {
        // The screen's pixels: a picture like any texture, grey until the host writes to it.
        static readonly Texture shown = new Texture(1280, 720, new Color(0.5f, 0.5f, 0.5f, 1f));

        public static int width
        {
            get { return shown.width; }
        }

        public static int height
        {
            get { return shown.height; }
        }

        internal static bool Uniform
        {
            get { return shown.Uniform; }
        }

        /// <summary>Host hook: the whole screen shows one colour.</summary>
        public static void Fill(Color color)
        {
            shown.FillAll(color);
        }

        /// <summary>Host hook: one pixel of the screen, (0, 0) at the bottom left.</summary>
        public static void SetPixel(int x, int y, Color color)
        {
            shown.Put(x, y, color);
        }

        /// <summary>What the screen shows at a pixel; off the screen it reads black.</summary>
        public static Color GetPixel(int x, int y)
        {
            if (x < 0 || y < 0 || x >= width || y >= height)
                return Color.black;
            return shown.Pixel(x, y);
        }
    }

    public static class RenderSettings
    {
        // A scene has a sky material, so its values can be set at once.
        public static Material skybox = new Material(Shader.Find("Skybox/Procedural")) { name = "Default-Skybox" };
    }

    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
        public static float shadowDistance { get; set; } = 150f;
    }

    /// <summary>A capable device: every effect the game asks about is supported.</summary>
    public static class SystemInfo
    {
        public static int graphicsShaderLevel
        {
            get { return 50; }
        }

        public static bool supportsMotionVectors
        {
            get { return true; }
        }

        public static bool SupportsRenderTextureFormat(RenderTextureFormat format)
        {
            return true;
        }

        public static bool SupportsTextureFormat(TextureFormat format)
        {
            return true;
        }
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>Immediate-mode drawing: nothing is drawn; the labels of the last frame are kept for the host.</summary>
    public static class GUI
    {
        internal static readonly List<string> labels = new List<string>();

        public static IEnumerable<string> Labels
        {
            get { return labels; }
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            labels.Add(text);
        }
    }

    /// <summary>Editor drawing aids: values kept, nothing drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }
    }

    /// <summary>Keeps the parameters it is given; no state machine runs.</summary>
    public sealed class Animator : Behaviour
    {
        ValueTable parameters = new ValueTable();

        public void SetBool(string name, bool value)
        {
            parameters.Set(name, value);
        }

        public bool GetBool(string name)
        {
            return parameters.Get(name, false);
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;

        public Keyframe(float time, float value)
        {
            this.time = time;
        }
    }

    /// <summary>A curve's keys; the tweens end at once, so nothing reads between them.</summary>
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        /// <summary>The keys, kept in order of time.</summary>
        public Keyframe[] keys
        {
            get { return m_Keys.ToArray(); }
            set { m_Keys = value.OrderBy(k => k.time).ToList(); }
        }
    }
}
