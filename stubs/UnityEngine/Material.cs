// Stand-in for Unity's UnityEngine.Material: the textures by property name (mainTexture is "_MainTex") and
// the color; draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private const string MainTextureName = "_MainTex";

        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        // Blank placeholder (the loader makes one for an art path without a file).
        public Material()
        {
        }

        // A copy with the same textures and color (Renderer.material makes one per renderer).
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            foreach (KeyValuePair<string, Texture> pair in source.textures)
            {
                textures[pair.Key] = pair.Value;
            }
        }

        public Color color { get; set; } = Color.white;

        public Texture mainTexture
        {
            get { return GetTexture(MainTextureName); }
            set { SetTexture(MainTextureName, value); }
        }

        public void SetTexture(string name, Texture value)
        {
            textures[name] = value;
        }

        public Texture GetTexture(string name)
        {
            Texture texture;
            return textures.TryGetValue(name, out texture) ? texture : null;
        }
    }
}
