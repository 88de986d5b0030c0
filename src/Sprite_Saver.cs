using UnityEngine;

/// <summary>
/// Persistent singleton that carries downloaded exit banners across scene loads.
/// </summary>
public class Sprite_Saver : MonoBehaviour
{
    public Sprite s1, s2, s3;
    public string s1Link, s2Link, s3Link;
    public Sprite[] s;
    public string[] sLinks;
    public int spriteCount;
    public Sprite currentSprite;
    public string currentLink;
    public int currentIndex;
    public static Sprite_Saver _Instance;
    public Sprite defaultSprite;

    void Awake()
    {
        // A later copy destroys its own object so only the first instance survives.
        if (_Instance)
        {
            DestroyImmediate(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
            _Instance = this;

        }
        
    }
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// Picks a random banner; Range with ints excludes spriteCount, so index lies in [0, spriteCount
    /// - 1].
    /// </summary>
    public void getExitSprite()
    {
        int index = UnityEngine.Random.Range(0, spriteCount);
        // Guards against spriteCount exceeding the sprite array; with spriteCount 0 the selection
        // is left unchanged.
        if (s.Length > index)
        {
            currentSprite = s[index];
            currentLink = sLinks[index];
            currentIndex = index;

        }


        // A slot whose download has not finished or failed is null, so defaultSprite is shown
        // instead while currentLink and currentIndex keep the picked slot.
        if (currentSprite == null)
        {
            currentSprite = defaultSprite;

        }
    }

}
