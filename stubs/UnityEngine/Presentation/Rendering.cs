// Stand-in for the Unity engine: sprites, sprite renderers and particle systems (state only, nothing is drawn).
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Rect rect { get; private set; }

        // Host: a blank sprite of the given pixel size.
        public static Sprite Create(string name, float width = 16, float height = 16)
        {
            return new Sprite { name = name, rect = new Rect(0, 0, width, height) };
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
