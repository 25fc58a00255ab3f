/*
 * Plays and stops a fixed set of inspector-assigned AudioSources behind one static on/off flag.
 * Start reads that flag from the PlayerPrefs key "SoundOn", writes 1 there if the key is missing,
 * and keeps the object alive across scene loads. Every Play method needs both a clip and soundOn
 * equal to 1, while every Stop method needs only the clip. Instance lazily finds the scene's
 * SoundManager, and the static PlaySound, StopSound and IsSoundPlaying reach the same fields by
 * name through reflection on that instance.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	
	/// <summary>
	/// A value of 1 lets sounds play, and any other value, including a stored 0, blocks every Play
	/// method but no Stop method. Start replaces this default with the stored value.
	/// </summary>
	public static int soundOn = 1;
	
	public static bool forceTurnOff;
	
	// Scenes sounds and music
	#region sounds and music
	[Header("FX")]
	public AudioSource gameplayMusic;
	/// <summary>
	/// Each method below reads .clip on its source first, so the source field itself must be
	/// assigned in the inspector; only a missing clip is skipped quietly.
	/// </summary>
	public AudioSource buttonClick;
	public AudioSource changeClothes;
	public AudioSource bigParticle;
	public AudioSource smallClock;
	public AudioSource pickUp;
	public AudioSource complete;
	public AudioSource plaster;
	
	[Header("Item sounds")]
	public AudioSource itemHardBrush;
	public AudioSource itemSponge;
	public AudioSource itemShower;
	public AudioSource itemGasoline;
	public AudioSource itemBlowTyre;
	public AudioSource itemSoftBrush;
	public AudioSource itemSpray;
	public AudioSource itemTowel;
	public AudioSource itemRake;
	public AudioSource itemWaterBucket;
	public AudioSource itemShovel;
	public AudioSource itemSeed;
	public AudioSource itemBroom;
	public AudioSource itemScissors;
	public AudioSource itemCreme;
	public AudioSource itemRendgen;
	#endregion
	
	
	// -----------------------------------------------------------------------
	private static SoundManager instance;
    /// <summary>
    /// The scene is searched only while the cached reference is null. Unity's == also reports a
    /// destroyed object as null, so a destroyed manager triggers a fresh search. With no
    /// SoundManager present, it returns null and searches again on the next call.
    /// </summary>
    public static SoundManager Instance {
		get {
			if(instance == null) {
				instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
			}
			return instance;
		}
	}
	
	// -----------------------------------------------------------------------
	// CONSTRUCT
	// -----------------------------------------------------------------------
    #region Start Awake Update FingerDown FingerUp FingerMotion
    void Start()
    {
        // Keeps this object, its AudioSources and the cached Instance through
        // Application.LoadLevel, so a sound that is playing carries on into the next scene.
        DontDestroyOnLoad(gameObject);
        // -----------------------------------------------------------------------
        if (PlayerPrefs.HasKey("SoundOn"))
        {
            soundOn = PlayerPrefs.GetInt("SoundOn");
        }
        else
        {
            // On first run the default is written so the key exists from then on.
            PlayerPrefs.SetInt("SoundOn", 1);
            soundOn = 1;
        }
        // This is an application-wide setting and has nothing to do with audio: it keeps the
        // device screen awake in every later scene too.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    #endregion
	// -----------------------------------------------------------------------
	
	// SOUND PLAYERS
	
	// Gameplay music
    #region gameplay Music

    public void Play_GameplayMusic() //Gameplay muzika
    {
        // AudioSource.Play restarts a source that is already playing, so a second call starts the
        // music over from the beginning.
        if (gameplayMusic.clip != null && soundOn == 1)
        {
            gameplayMusic.Play();
        }
    }

    public void Stop_GameplayMusic() //Gameplay muzika stop
    {
        // Stop rewinds the source, so a later Play_GameplayMusic starts from the beginning rather
        // than resuming.
        if (gameplayMusic.clip != null)
        {
            gameplayMusic.Stop();
        }
    }
    #endregion
    // -----------------------------------------------------------------------
    #region smallFX play
    public void Play_ButtonClick()
    {
        // Short effects use the same gate as the music. A second click while the first still
        // sounds restarts that one clip instead of layering another.
        if (buttonClick.clip != null && soundOn == 1)
        {
            buttonClick.Play();
        }
    }

    public void Play_ChangeClothes()
    {
        if (changeClothes.clip != null && soundOn == 1)
        {
            changeClothes.Play();
        }
    }
	
	public void Play_BigParticle()
    {
        if (bigParticle.clip != null && soundOn == 1)
        {
            bigParticle.Play();
        }
    }

    public void Play_SmallClock()
    {
        if (smallClock.clip != null && soundOn == 1)
        {
            smallClock.Play();
        }
    }

    public void Play_PickUp()
    {
        if (pickUp.clip != null && soundOn == 1)
        {
            pickUp.Play();
        }
    }

    public void Play_Complete()
    {
        if (complete.clip != null && soundOn == 1)
        {
            complete.Play();
        }
    }

    public void Play_Plaster()
    {
        if (plaster.clip != null && soundOn == 1)
        {
            plaster.Play();
        }
    }
    #endregion
    // -----------------------------------------------------------------------
    // Soundovi za Auto Wash
    #region AutoWash Item Sounds
    public void Play_ItemHardBrush()
    {
        // Nothing here stops item sounds automatically; a source set to loop keeps sounding until
        // its matching Stop method runs.
        if (itemHardBrush.clip != null && soundOn == 1)
        {
            itemHardBrush.Play();
        }
    }
    /// <summary>
    /// Like Stop_GameplayMusic, every item Stop ignores soundOn, so a sound started while on still
    /// stops after sound is switched off.
    /// </summary>
    public void Stop_ItemHardBrush()
    {
        if (itemHardBrush.clip != null)
        {
            itemHardBrush.Stop();
        }
    }
    public void Play_ItemSponge()
    {
        if (itemSponge.clip != null && soundOn == 1)
        {
            itemSponge.Play();
        }
    }
    public void Stop_ItemSponge()
    {
        if (itemSponge.clip != null)
        {
            itemSponge.Stop();
        }
    }
    public void Play_ItemShower()
    {
        if (itemShower.clip != null && soundOn == 1)
        {
            itemShower.Play();
        }
    }
    public void Stop_ItemShower()
    {
        if (itemShower.clip != null)
        {
            itemShower.Stop();
        }
    }
    public void Play_ItemGasoline()
    {
        if (itemGasoline.clip != null && soundOn == 1)
        {
            itemGasoline.Play();
        }
    }
    public void Stop_ItemGasoline()
    {
        if (itemGasoline.clip != null)
        {
            itemGasoline.Stop();
        }
    }
    public void Play_ItemBlowTyre()
    {
        if (itemBlowTyre.clip != null && soundOn == 1)
        {
            itemBlowTyre.Play();
        }
    }
    public void Stop_ItemBlowTyre()
    {
        if (itemBlowTyre.clip != null)
        {
            itemBlowTyre.Stop();
        }
    }
    public void Play_ItemSoftBrush()
    {
        if (itemSoftBrush.clip != null && soundOn == 1)
        {
            itemSoftBrush.Play();
        }
    }
    public void Stop_ItemSoftBrush()
    {
        if (itemSoftBrush.clip != null)
        {
            itemSoftBrush.Stop();
        }
    }
    public void Play_ItemSpray()
    {
        if (itemSpray.clip != null && soundOn == 1)
        {
            itemSpray.Play();
        }
    }
    public void Stop_ItemSpray()
    {
        if (itemSpray.clip != null)
        {
            itemSpray.Stop();
        }
    }
    public void Play_ItemTowel()
    {
        if (itemTowel.clip != null && soundOn == 1)
        {
            itemTowel.Play();
        }
    }
    public void Stop_ItemTowel()
    {
        if (itemTowel.clip != null)
        {
            itemTowel.Stop();
        }
    }
    #endregion
    // -----------------------------------------------------------------------
    #region Garden Item Sounds
    public void Play_ItemRake()
    {
        // Same Play/Stop pattern and checks as the wash items above.
        if (itemRake.clip != null && soundOn == 1)
        {
            itemRake.Play();
        }
    }
    public void Stop_ItemRake()
    {
        if (itemRake.clip != null)
        {
            itemRake.Stop();
        }
    }
    public void Play_ItemWaterBucket()
    {
        if (itemWaterBucket.clip != null && soundOn == 1)
        {
            itemWaterBucket.Play();
        }
    }
    public void Stop_ItemWaterBucket()
    {
        if (itemWaterBucket.clip != null)
        {
            itemWaterBucket.Stop();
        }
    }
    public void Play_ItemShovel()
    {
        if (itemShovel.clip != null && soundOn == 1)
        {
            itemShovel.Play();
        }
    }
    public void Stop_ItemShovel()
    {
        if (itemShovel.clip != null)
        {
            itemShovel.Stop();
        }
    }
    public void Play_ItemSeed()
    {
        if (itemSeed.clip != null && soundOn == 1)
        {
            itemSeed.Play();
        }
    }
    public void Stop_ItemSeed()
    {
        if (itemSeed.clip != null)
        {
            itemSeed.Stop();
        }
    }
    public void Play_ItemBroom()
    {
        if (itemBroom.clip != null && soundOn == 1)
        {
            itemBroom.Play();
        }
    }
    public void Stop_ItemBroom()
    {
        if (itemBroom.clip != null)
        {
            itemBroom.Stop();
        }
    }
    public void Play_ItemScissors()
    {
        if (itemScissors.clip != null && soundOn == 1)
        {
            itemScissors.Play();
        }
    }
    public void Stop_ItemScissors()
    {
        if (itemScissors.clip != null)
        {
            itemScissors.Stop();
        }
    }
    public void Play_ItemCreme()
    {
        if (itemCreme.clip != null && soundOn == 1)
        {
            itemCreme.Play();
        }
    }
    public void Stop_ItemCreme()
    {
        if (itemCreme.clip != null)
        {
            itemCreme.Stop();
        }
    }
    public void Play_ItemRendgen()
    {
        if (itemRendgen.clip != null && soundOn == 1)
        {
            itemRendgen.Play();
        }
    }
    public void Stop_ItemRendgen()
    {
        if (itemRendgen.clip != null)
        {
            itemRendgen.Stop();
        }
    }
    #endregion
    // -----------------------------------------------------------------------
    //Static verzije
    // Each takes the name of an AudioSource field, e.g. "itemSpray", and follows the soundOn rule of
    // the methods above.
    public static void PlaySound(string s)
    {
        // An unknown or non-AudioSource name only logs a warning from GetSound and plays nothing.
        AudioSource source = GetSound(s);
        if (source != null && source.clip != null && soundOn == 1)
        {
            source.Play();
        }
    }

    public static void StopSound(string s)
    {
        AudioSource source = GetSound(s);
        if (source != null && source.clip != null)
        {
            source.Stop();
        }
    }

    public static bool IsSoundPlaying(string s)
    {
        AudioSource source = GetSound(s);
        // Ignores soundOn and the clip. An unresolved name yields false:
        // IsSoundPlaying("ItemSpray") is false because the field is itemSpray.
        return source != null && source.isPlaying;
    }

    static AudioSource GetSound(string s)
    {
        // GetField(string) matches public instance and static fields by exact, case-sensitive
        // name, so the private instance field is never found.
        System.Reflection.FieldInfo field = typeof(SoundManager).GetField(s);
        // The type check rejects other public fields; "soundOn", for example, resolves to an int
        // and fails here. Reading Instance may trigger a scene search.
        if (Instance == null || field == null || field.FieldType != typeof(AudioSource))
        {
            // All three failures share this message, so the log does not say which one occurred.
            Debug.LogWarning("No sound named " + s);
            return null;
        }
        // Returns whatever the field holds, which is null when nothing was assigned; the callers
        // above test for that.
        return (AudioSource)field.GetValue(Instance);
    }
}
