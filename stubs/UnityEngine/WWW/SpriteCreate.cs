// Stand-in for the Unity engine: Sprite.Create (a placeholder sprite named as its texture), for textures loaded from house-ads bundles.
namespace UnityEngine
{
    public static class SpriteCreate
    {
        extension(Sprite)
        {
            public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { name = texture.name }; }
        }
    }
}
