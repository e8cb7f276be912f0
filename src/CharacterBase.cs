using UnityEngine;

public class CharacterBase : MonoBehaviour
{
    // Variables

    static Rigidbody rigidbody;
    static BoxCollider boxCollider;
    static Character character;
    static CharacterHealth health;
    static CharacterAudio audio;
    static CharacterAI aI;


    // Properties

    public static bool Exist => FindObjectOfType<CharacterBase>() != null;

    /// <summary>
    /// Lazily resolves the cached reference; the static stays null until Setup finds a
    /// CharacterBase in the scene, so this can still return null when none exists.
    /// </summary>
    public static Rigidbody Rigidbody
    {
        get
        {
            // The reference is null on Unity Editor but not on build
            if (rigidbody == null)
            {
                Setup();
            }

            return rigidbody;
        }
    }

    public static BoxCollider BoxCollider
    {
        get
        {
            // The reference is null on Unity Editor but not on build
            if (boxCollider == null)
            {
                Setup();
            }

            return boxCollider;
        }
    }

    public static Character Character
    {
        get
        {
            // The reference is null on Unity Editor but not on build
            if (character == null)
            {
                Setup();
            }

            return character;
        }
    }

    public static CharacterHealth Health
    {
        get
        {
            // The reference is null on Unity Editor but not on build
            if (health == null)
            {
                Setup();
            }

            return health;
        }
    }

    public static CharacterAudio Audio
    {
        get
        {
            // The reference is null on Unity Editor but not on build
            if (audio == null)
            {
                Setup();
            }

            return audio;
        }
    }

    public static CharacterAI AI
    {
        get
        {
            // The reference is null on Unity Editor but not on build
            if (aI == null)
            {
                Setup();
            }

            return aI;
        }
    }


    // Main Methods

    public virtual void Awake()
    {
        Setup();
    }

    /// <summary>
    /// All statics are shared across every CharacterBase subclass, so whichever component runs
    /// first fills them from the one CharacterBase found; with several in the scene,
    /// FindObjectOfType picks an arbitrary one.
    /// </summary>
    static void Setup()
    {
        CharacterBase characterBase = FindObjectOfType<CharacterBase>();

        // Safe check
        if (characterBase == null) return;

        // Set all the references
        if (rigidbody == null)
        {
            rigidbody = characterBase.GetComponent<Rigidbody>();
        }

        if (boxCollider == null)
        {
            boxCollider = characterBase.GetComponent<BoxCollider>();
        }

        if (character == null)
        {
            character = characterBase.GetComponent<Character>();
        }

        if (health == null)
        {
            health = characterBase.GetComponent<CharacterHealth>();
        }

        if (audio == null)
        {
            audio = characterBase.GetComponent<CharacterAudio>();
        }
        if (aI == null)
        {
            aI = characterBase.GetComponent<CharacterAI>();
        }
    }
}
