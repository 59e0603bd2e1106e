// Stand-in for the Unity engine's lights, renderers, particle systems, cameras, canvases, sprites and
// textures. They hold their values (a texture keeps real pixels); nothing is drawn.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity = 1;
        public float range = 10;
        public float spotAngle = 30;
    }

    public class Material
    {
        readonly System.Collections.Generic.Dictionary<string, Color> colors = new System.Collections.Generic.Dictionary<string, Color>();

        public void SetColor(string name, Color color) => colors[name] = color;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color color) ? color : new Color(0, 0, 0, 0);
    }

    public class MeshRenderer : Component
    {
        /// <summary>This renderer's own material.</summary>
        public Material material { get; } = new Material();
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// withChildren is ignored and only this system's flag changes, unlike Unity, where passing
        /// true also plays or stops the child particle systems.
        /// </summary>
        public void Play(bool withChildren) => isPlaying = true;
        public void Stop(bool withChildren) => isPlaying = false;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                // Only the presence of a Camera component is checked, not whether it is enabled,
                // unlike Unity, whose main is the first enabled camera tagged MainCamera.
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                    if (go.GetComponent<Camera>() != null)
                        return go.GetComponent<Camera>();
                return null;
            }
        }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true;
    }

    public static class RectTransformUtility
    {
        /// <summary>A perspective projection through the camera onto the screen; with no camera, the world x and y.</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null)
                return worldPoint;
            Vector3 p = Quaternion.Inverse(cam.transform.rotation) * (worldPoint - cam.transform.position);
            float focal = Screen.height / 2f / Mathf.Tan(cam.fieldOfView / 2 * Mathf.Deg2Rad);
            return new Vector2(Screen.width / 2f + p.x / p.z * focal, Screen.height / 2f + p.y / p.z * focal);
        }
    }

    public class Texture2D : Object
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public int width { get; }
        public int height { get; }

        /// <summary>The block's pixels row by row, from its bottom-left corner.</summary>
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
                System.Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
            return block;
        }

        public void SetPixels(Color[] colors) => pixels = (Color[])colors.Clone();

        public void Apply()
        {
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>Where the sprite lies in its texture.</summary>
        public Rect textureRect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, textureRect = rect, name = "" };
    }
}
