/*
 * Holds the player's persistent progress and settings in one lazily created instance. The first
 * read of Instance builds it, and the constructor calls Load, which fills every field from
 * PlayerPrefs with a default for each missing key. Each property setter stores the new value, and
 * Save then writes all twenty keys and flushes. A compound update such as Rate++ is one get and
 * one set, so it triggers one full save. Reset wipes PlayerPrefs and reloads the defaults.
 */
using UnityEngine;

public class Preferences : MonoBehaviour
{
    private static Preferences _instance;
    private int _gem, _food, _wood;
    private int _player;
    private int _unlockPlayer;
    private int _tutorial;
    private int _firstDragon, _sound, _music, _canonPragressValue;
    private int _fressStart;
    private int _ownedPlayer;
    private int _eggTokens;
    private int _start;
    private int _rateUs;
    private int _breedHandAnim;
    private int _eggHandAnim;
    private string _name = string.Empty;
    private string _gender = "Male";


    /// <summary>
    /// Load runs in the constructor and sets this from the "level" key, defaulting to 0.
    /// </summary>
    private int _level = 1;

    private Preferences() 
    {
        Load();
    }
    public static Preferences Instance
    {
        get
        {
            // Loading happens on this first access, so values written to PlayerPrefs by other code
            // after that are not seen here.
            if (_instance == null)
                _instance = new Preferences();
            return _instance;
        }
    }




    private void Load()
    {
        // Each key string must match the one in Save, including "Tokkens". Changing a key in one
        // place leaves the stored value unread and restores the default.
        _level = PlayerPrefs.GetInt("level", 0);
        _player = PlayerPrefs.GetInt("Player", 0);
        _unlockPlayer = PlayerPrefs.GetInt("UnlockPlayer", 0);
        _tutorial = PlayerPrefs.GetInt("Tutorial", 0);
        _name = PlayerPrefs.GetString("Name", string.Empty);
        _gender = PlayerPrefs.GetString("Gender", "Male");
        _firstDragon = PlayerPrefs.GetInt("First", 0);
        // A fresh install, or one after Reset, starts with these stored defaults for gem, food,
        // wood and tokens.
        _gem = PlayerPrefs.GetInt("Gem", 111);
        _food = PlayerPrefs.GetInt("Food", 33);
        _wood = PlayerPrefs.GetInt("Wood", 70);
        _eggTokens = PlayerPrefs.GetInt("Tokkens", 50);
        _sound = PlayerPrefs.GetInt("Sound", 0);
        _music = PlayerPrefs.GetInt("Music", 0);
        _canonPragressValue = PlayerPrefs.GetInt("Canon", 0);
        _fressStart = PlayerPrefs.GetInt("FreshStart", 0);
        _ownedPlayer = PlayerPrefs.GetInt("Owned", 1);
        _start = PlayerPrefs.GetInt("Start", 0);
        _rateUs = PlayerPrefs.GetInt("Rate", 0);
        _breedHandAnim = PlayerPrefs.GetInt("BreedHandAnim", 0);
        _eggHandAnim = PlayerPrefs.GetInt("EggHandAnim", 0);
    }

    /// <summary>
    /// Every field is written regardless of which property changed, so the stored state always
    /// matches the whole cached state.
    /// </summary>
    private void Save()
    {
        PlayerPrefs.SetInt("level", _level);
        PlayerPrefs.SetInt("Gem", _gem);
        PlayerPrefs.SetInt("Player", _player);
        PlayerPrefs.SetInt("UnlockPlayer", _unlockPlayer);
        PlayerPrefs.SetInt("Tutorial", _tutorial);
        PlayerPrefs.SetString("Name", _name);
        PlayerPrefs.SetInt("First", _firstDragon);
        PlayerPrefs.SetInt("Food", _food);
        PlayerPrefs.SetInt("Wood", _wood);
        PlayerPrefs.SetInt("Sound", _sound);
        PlayerPrefs.SetInt("Music", _music);
        PlayerPrefs.SetString("Gender", _gender);
        PlayerPrefs.SetInt("Canon", _canonPragressValue);
        PlayerPrefs.SetInt("FreshStart", _fressStart);
        PlayerPrefs.SetInt("Owned", _ownedPlayer);
        PlayerPrefs.SetInt("Tokkens", _eggTokens);
        PlayerPrefs.SetInt("Start", _start);
        PlayerPrefs.SetInt("Rate", _rateUs);
        PlayerPrefs.SetInt("BreedHandAnim", _breedHandAnim);
        PlayerPrefs.SetInt("EggHandAnim", _eggHandAnim);
        // PlayerPrefs.Save flushes to disk right away rather than waiting for the application to
        // quit.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// DeleteAll removes every PlayerPrefs key, including any written outside this class, not only
    /// the ones listed here.
    /// </summary>
    public void Reset()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        // Load brings the fields back to their defaults, but nothing is saved until a setter next
        // runs.
        Load();
    }



    public int GameLevel
    {
        get { return _level; }
        set { _level = value; Save(); }
    }

    public int Gem
    {
        get { return _gem; }
        set { _gem = value; Save(); }
    }

    public int Player
    {
        get { return _player; }
        set { _player = value; Save(); }
    }

    public int UnlockPlayer
    {
        get { return _unlockPlayer; }
        set { _unlockPlayer = value; Save(); }
    }

    public int TutorialCount
    {
        get { return _tutorial; }
        set { _tutorial = value; Save(); }
    }

    public string UserName
    {
        get { return _name; }
        set { _name = value; Save(); }
    }

    public int FirstDragon
    {
        get { return _firstDragon; }
        set { _firstDragon = value; Save(); }
    }

    public int Food
    {
        get { return _food; }
        set { _food = value; Save(); }
    }

    public int Wood
    {
        get { return _wood; }
        set { _wood = value; Save(); }
    }

    public int Sound
    {
        get { return _sound; }
        set { _sound = value; Save(); }
    }

    public int Music
    {
        get { return _music; }
        set { _music = value; Save(); }
    }

    public string Gender
    {
        get { return _gender; }
        set { _gender = value; Save(); }
    }

    public int Canon
    {
        get { return _canonPragressValue; }
        set { _canonPragressValue = value; Save(); }
    }

    public int FreshStart
    {
        get { return _fressStart; }
        set { _fressStart = value; Save(); }
    }

    public int OwnedPlayer
    {
        get { return _ownedPlayer; }
        set { _ownedPlayer = value; Save(); }
    }

    public int EggTokens
    {
        get { return _eggTokens; }
        set { _eggTokens = value; Save(); }
    }

    public int Start
    {
        get { return _start; }
        set { _start = value; Save(); }
    }

    public int Rate
    {
        get { return _rateUs; }
        set { _rateUs = value; Save();}
    }

    public int BreedHandAnim
    {
        get { return _breedHandAnim; }
        set { _breedHandAnim = value; Save(); }
    }

    public int EggHandAnim
    {
        get { return _eggHandAnim; }
        set { _eggHandAnim = value; Save(); }
    }
}
