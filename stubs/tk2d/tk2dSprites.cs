// Stand-in for 2D Toolkit sprites, text meshes, camera and anchor: components that keep their state.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour { }

public class tk2dSpriteCollectionSize
{
    public static tk2dSpriteCollectionSize ForTk2dCamera() { return new tk2dSpriteCollectionSize(); }
}

public class tk2dBaseSprite : MonoBehaviour
{
    public string spriteName = "";
    public Vector3 _scale = Vector3.one;
    public tk2dSpriteCollectionData _collection;

    public tk2dSpriteCollectionData Collection { get { return _collection; } set { _collection = value; } }
    public Vector3 scale { get { return _scale; } set { _scale = value; } }

    public bool SetSprite(string name)
    {
        spriteName = name;
        return true;
    }

    public static GameObject CreateFromTexture<T>(Texture texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor) where T : tk2dBaseSprite
    {
        GameObject data = new GameObject("SpriteFromTexture - Collection");
        GameObject go = new GameObject("SpriteFromTexture");
        T sprite = go.AddComponent<T>();
        sprite.Collection = data.AddComponent<tk2dSpriteCollectionData>();
        sprite.spriteName = texture != null ? texture.name : "";
        return go;
    }
}

public class tk2dSprite : tk2dBaseSprite
{
    public static GameObject CreateFromTexture(Texture texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor)
    {
        return CreateFromTexture<tk2dSprite>(texture, size, region, anchor);
    }
}

public class tk2dSlicedSprite : tk2dBaseSprite { }

public class tk2dTextMesh : MonoBehaviour
{
    public string _text = "";
    public Vector3 _scale = Vector3.one;

    public string text { get { return _text; } set { _text = value; } }
    public Vector3 scale { get { return _scale; } set { _scale = value; } }
}

public class tk2dCamera : MonoBehaviour
{
    // Constants for a 720x1280 native screen shown at that size.
    public Vector2 NativeResolution { get { return new Vector2(720f, 1280f); } }
    public Vector2 TargetResolution { get { return new Vector2(720f, 1280f); } }
    public Rect ScreenExtents { get { return new Rect(-360f, -640f, 720f, 1280f); } }
}

public class tk2dCameraAnchor : MonoBehaviour
{
    public Vector2 anchorOffsetPixels = Vector2.zero;
    public Vector2 AnchorOffsetPixels { get { return anchorOffsetPixels; } set { anchorOffsetPixels = value; } }
}
