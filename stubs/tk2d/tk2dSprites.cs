// Stand-in for the 2D Toolkit plug-in (tk2d): sprites, sprite animator and text mesh.
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public Color color = Color.white;
    public int spriteId;
    // The sprite collection's names; spriteId indexes it. A name asked for that it lacks is added.
    public List<string> spriteNames = new List<string>();

    public int GetSpriteIdByName(string name)
    {
        if (!spriteNames.Contains(name))
            spriteNames.Add(name);
        return spriteNames.IndexOf(name);
    }

    public void SetSprite(string name)
    {
        spriteId = GetSpriteIdByName(name);
    }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dTiledSprite : tk2dBaseSprite { }

public class tk2dClippedSprite : tk2dBaseSprite { }

public class tk2dSpriteAnimator : MonoBehaviour
{
    public string clipName = "";

    public void Play() { }

    public void Play(string name)
    {
        clipName = name;
    }
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public int maxChars = 16;

    public void Commit() { }
}
