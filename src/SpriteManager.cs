/*
 * Keeps one SpriteManager alive across scene loads and returns a bubble kind's sprite by using the
 * enum value as an index into sprBubble.
 */
using UnityEngine;

public class SpriteManager : MonoBehaviour
{
    public Sprite[] sprBubble;

    public static SpriteManager instance = null;

    void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
        else if(instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Each enumBubbleKind value used must be a valid index into sprBubble.
    /// </summary>
    public Sprite GetSpriteByType(enumBubbleKind _kind)
    {
        return sprBubble[(int)_kind];
    }
}
