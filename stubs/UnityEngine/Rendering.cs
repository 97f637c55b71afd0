// Stand-in for Unity's rendering types: renderers, meshes, materials, textures with a real pixel buffer and PNG
// coding (StbImageSharp / StbImageWriteSharp), sprites, lights and projectors. Nothing is drawn; the
// host's `screen` reports what would be seen.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Shader : Object { }

    public class Material : Object
    {
        public Material() { }
        /// <summary>
        /// Only the texture, shader and color are copied; Unity's copy constructor also copies
        /// texture offset, scale and every other property.
        /// </summary>
        public Material(Material source) { if (source != null) { mainTexture = source.mainTexture; shader = source.shader; color = source.color; } }
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public Color color { get; set; } = Color.white;
        /// <summary>
        /// The value is dropped, where Unity stores it for the named shader property.
        /// </summary>
        public void SetFloat(string name, float value) { }
    }

    public class Renderer : Component, StandIn.ICloned
    {
        Material materialValue;
        public bool enabled { get; set; } = true;

        // each renderer has its own material instance, as Renderer.material gives
        public Material material { get { return materialValue ?? (materialValue = new Material()); } set { materialValue = value; } }

        // a clone gets its own instance of the material
        void StandIn.ICloned.Cloned(Dictionary<Object, Object> map) { if (materialValue != null) materialValue = new Material(materialValue); }

        /// <summary>
        /// Unity gives the drawn geometry's bounds; here it is the Collider's bounds, or a box of
        /// the lossy scale at the position.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Collider c = GetComponent<Collider>();
                return c != null ? c.bounds : new Bounds(transform.position, transform.lossyScale);
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Mesh : Object { }

    // the mesh a MeshRenderer draws: without one it draws nothing
    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public int sortingOrder { get; set; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color GetPixel(int x, int y)
        {
            x = Math.Clamp(x, 0, width - 1);
            y = Math.Clamp(y, 0, height - 1);
            return pixels[y * width + x];
        }

        /// <summary>
        /// Here and in SetPixels, miplevel is ignored and the block is not bounds-checked, unlike
        /// Unity; past the width, reads and writes spill into the next row.
        /// </summary>
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight, int miplevel)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) block[j * blockWidth + i] = pixels[(y + j) * width + x + i];
            return block;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) pixels[(y + j) * width + x + i] = colors[j * blockWidth + i];
        }

        /// <summary>
        /// Empty, unlike Unity, which uploads the changes to the GPU.
        /// </summary>
        public void Apply() { }

        // PNG rows run top to bottom; Unity's pixel rows run bottom to top
        public byte[] EncodeToPNG()
        {
            byte[] rgba = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    int o = ((height - 1 - y) * width + x) * 4;
                    rgba[o] = c.r; rgba[o + 1] = c.g; rgba[o + 2] = c.b; rgba[o + 3] = c.a;
                }
            using (MemoryStream stream = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WritePng(rgba, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }

        public bool LoadImage(byte[] data)
        {
            StbImageSharp.ImageResult image;
            try { image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            width = image.Width;
            height = image.Height;
            pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int o = ((height - 1 - y) * width + x) * 4;
                    pixels[y * width + x] = new Color32(image.Data[o], image.Data[o + 1], image.Data[o + 2], image.Data[o + 3]);
                }
            return true;
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; internal set; }
    }

    public class Light : Behaviour
    {
    }

    public class Projector : Behaviour { }
}

namespace UnityEngine
{
    // the renderer stand-in draws nothing: a screenshot is a blank picture of the screen's size
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename)
        {
            System.IO.File.WriteAllBytes(filename, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
        }
    }
}
