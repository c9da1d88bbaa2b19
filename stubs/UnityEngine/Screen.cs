// A stand-in for the Unity engine: what stands for the screen. Nothing is drawn; Engine.Show prints
// what would be visible.
using System;
using System.Linq;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public enum SpriteMeshType { Tight, FullRect }

    public enum TextureFormat { RGBA32 }

    public class Texture2D : Object
    {
        private Color32[] itsPixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            itsPixels = new Color32[width * height];
        }

        public int width { get; }

        public int height { get; }

        public Color32[] GetPixels32() => (Color32[])itsPixels.Clone();

        public void SetPixels32(Color32[] colors)
        {
            if (colors.Length != itsPixels.Length) throw new ArgumentException("Array size must be width * height.");
            itsPixels = (Color32[])colors.Clone();
        }

        /// <summary>
        /// Empty here; in Unity, Apply uploads the pixel changes to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Vector4 border { get; private set; }

        /// <summary>The rect must lie inside the texture.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border = default)
        {
            if (rect.x < 0 || rect.y < 0 || texture.width < rect.x + rect.width || texture.height < rect.y + rect.height)
            {
                throw new ArgumentException("Could not create sprite: the rect is outside the texture.");
            }
            // extrude and meshType are ignored here; Unity uses them to build the sprite's mesh.
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, border = border };
        }
    }

    public class SpriteRenderer : Component
    {
        public bool enabled { get; set; } = true;
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 size { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed fields here; in Unity, Screen.width and height are read-only and follow the
        /// window.
        /// </summary>
        public static int width = 960;
        public static int height = 520;
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;

        /// <summary>
        /// Takes the first object with any Camera, unlike Unity, which needs an enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.AllObjects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>Screen pixels to the world, through an orthographic view of Screen's aspect.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Always orthographic and ignores rotation, unlike Unity, which projects in
            // perspective when orthographic is false.
            float theHalfHeight = orthographicSize, theHalfWidth = orthographicSize * Screen.width / Screen.height;
            Vector3 theCenter = transform.position;
            return new Vector3(theCenter.x + (position.x / Screen.width * 2f - 1f) * theHalfWidth,
                theCenter.y + (position.y / Screen.height * 2f - 1f) * theHalfHeight, theCenter.z + position.z);
        }
    }

    public static partial class Engine
    {
        /// <summary>
        /// What the screen shows: each active, enabled sprite or image within the main camera's view
        /// (path, world x y, sprite rect, alpha), each text, and the audio volume.
        /// </summary>
        public static string Show()
        {
            StringBuilder theText = new StringBuilder();
            Camera theCamera = Camera.main;
            foreach (GameObject theObject in AllObjects.Where(o => o.activeInHierarchy))
            {
                Vector3 p = theObject.transform.position;
                if (theCamera != null && !InView(theCamera, p)) continue;
                string thePlace = $"{Path(theObject.transform)} at {p.x:F2} {p.y:F2}";
                SpriteRenderer theRenderer = theObject.GetComponent<SpriteRenderer>();
                if (theRenderer != null && theRenderer.enabled && theRenderer.sprite != null)
                {
                    theText.AppendLine($"sprite {thePlace} rect {theRenderer.sprite.rect} alpha {theRenderer.color.a:F2}");
                }
                Image theImage = theObject.GetComponent<Image>();
                if (theImage != null && theImage.enabled)
                {
                    Selectable theSelectable = theObject.GetComponent<Selectable>();
                    Sprite theSprite = theSelectable != null && !theSelectable.interactable && theSelectable.transition == Selectable.Transition.SpriteSwap
                        ? theSelectable.spriteState.disabledSprite : theImage.sprite;
                    theText.AppendLine($"image {thePlace} rect {(theSprite == null ? "none" : theSprite.rect.ToString())} alpha {theImage.color.a:F2}");
                }
                Text theLabel = theObject.GetComponent<Text>();
                if (theLabel != null && theLabel.enabled && !string.IsNullOrEmpty(theLabel.text))
                {
                    theText.AppendLine($"text {thePlace} \"{theLabel.text}\"");
                }
            }
            theText.AppendLine($"volume {AudioListener.volume:F3}");
            return theText.ToString();
        }

        private static bool InView(Camera theCamera, Vector3 thePosition)
        {
            Vector3 theLow = theCamera.ScreenToWorldPoint(new Vector3(0f, 0f, 0f));
            Vector3 theHigh = theCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f));
            return theLow.x - 1f <= thePosition.x && thePosition.x <= theHigh.x + 1f && theLow.y - 1f <= thePosition.y && thePosition.y <= theHigh.y + 1f;
        }

        private static string Path(Transform theTransform)
        {
            return theTransform.parent == null ? theTransform.name : Path(theTransform.parent) + "/" + theTransform.name;
        }
    }
}
