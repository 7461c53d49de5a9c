/*
 * Keeps one persistent AudioManager across scenes that plays background music and sound effects,
 * gated by settings read from SaveManager. Start begins the menu track, and each later scene load
 * swaps gameMusic between the menu and in-game sources. The effect methods all go through
 * playSoundFx, which rechecks the saved setting on every call, and the Change methods flip the
 * saved settings.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {


    public AudioSource menuMusic;
    public AudioSource inGameMusic;
    public AudioSource clickEffect;
    public AudioSource unlockVehicle;
    public AudioSource paint;
    public AudioSource decal;
    public AudioSource wheelChange;
    public AudioSource buyItem;
    public AudioSource raceBeep;
    public AudioSource raceGo;
    public AudioSource checkpointPass;

    /// <summary>
    /// Whichever of menuMusic or inGameMusic is current; set in Start, swapped on scene loads, and
    /// the target of the music toggle.
    /// </summary>
    AudioSource gameMusic;

    public bool audioEffectEnabled;

    static AudioManager instance = null;
    public static AudioManager Instance {
        get { return instance; }
    }

    void Awake() {

        // A copy created when a later scene loads is removed at once and returns before
        // DontDestroyOnLoad, so only the first instance persists.
        if (instance) {
            DestroyImmediate(gameObject);
            return;
        } else {
            instance = this;
        }

        DontDestroyOnLoad(gameObject);
        audioEffectEnabled = false;
    }

    void OnLevelWasLoaded(int level) {
        // With music off the track is left untouched; otherwise any scene except the two menu
        // scenes checked gets the in-game track.
        if (SaveManager.GetMusicSetting() != 0) {
            if (Application.loadedLevelName != "MainMenu" && Application.loadedLevelName!="GarnorexLogo") {
                gameMusic.Stop();
                gameMusic = inGameMusic;
                gameMusic.Play();
            } else {
                gameMusic.Stop();
                gameMusic = menuMusic;
                gameMusic.Play();
            }
        }
    }

    // Use this for initialization
    void Start() {
        gameMusic = menuMusic;
        if (SaveManager.GetMusicSetting() != 0)
            gameMusic.Play();

        // gameMusic is menuMusic at this point, so only the menu source gets volume 0.2;
        // inGameMusic keeps its own volume.
        gameMusic.volume = 0.2f;

        SetAudioEffectSetting();
    }

    public void playClickEffect() { playSoundFx(clickEffect); }

    public void playUnlockCar() {
        playSoundFx(unlockVehicle);
    }

    public void playDecalInstall() {
        playSoundFx(decal);
    }

    public void playWheelChange() { playSoundFx(wheelChange); }
    public void playPaint() { playSoundFx(paint);  }
    public void playBuyItem() { playSoundFx(buyItem); }

    public void PlayRaceBeep() {
        playSoundFx(raceBeep);
    }
    public void PlayRaceGo() {
        playSoundFx(raceGo);
    }
    public void PlayCheckpointPass() {
        playSoundFx(checkpointPass);
    }

    void playSoundFx(AudioSource audioSource) {
        // An unassigned or destroyed source is skipped, and any nonzero saved effect setting
        // counts as on.
        if (audioSource && SaveManager.GetAudioEffectSetting() != 0) {
            audioSource.Play();
        }
    }

    //Simple Click effect settings
    public void ChangeAudioEffectSetting() {
        // Saved values 1 and 2 both read as on and flip to 0; anything else flips to 1.
        if (SaveManager.GetAudioEffectSetting() == 1) {
            audioEffectEnabled = false;
            SaveManager.SaveAudioEffectSetting(0);
        } else if (SaveManager.GetAudioEffectSetting() == 2) {
            audioEffectEnabled = false;
            SaveManager.SaveAudioEffectSetting(0);
        } else {
            audioEffectEnabled = true;
            SaveManager.SaveAudioEffectSetting(1);
        }
    }

    void SetAudioEffectSetting() {
        if (SaveManager.GetAudioEffectSetting() == 1)
            audioEffectEnabled = true;
        else if (SaveManager.GetAudioEffectSetting() == 2)
            audioEffectEnabled = true;
        else
            audioEffectEnabled = false;
    }

    public void ChangeMusicSetting() {
        // Values 1 and 2 stop the track and save 0; any other value plays it and saves 1.
        if (SaveManager.GetMusicSetting() == 1) {
            gameMusic.Stop();
            SaveManager.SaveAudioMusicSetting(0);
        } else if (SaveManager.GetMusicSetting() == 2) {
            gameMusic.Stop();
            SaveManager.SaveAudioMusicSetting(0);
        } else {
            gameMusic.Play();
            SaveManager.SaveAudioMusicSetting(1);
        }
    }


}
