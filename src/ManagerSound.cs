/*
 * Singleton audio manager: it holds clip references, a growing pool of effect AudioSources and one
 * background source, and it persists sound and music volumes in PlayerPrefs. Awake publishes the
 * instance and reloads both volumes, with 1 as the default, so other components can use Instance
 * only after this Awake has run.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using System.Collections.Generic;
public class ManagerSound : MonoBehaviour
{
    public static ManagerSound Instance;
    public List<AudioSource> Sources;
    public AudioSource Backgound;

    public AudioClip Jump,
        Shoot,
        Hit,
        Die,
        Enedie,
        E5die,
        E9die,
        E14die,
        Eneshoot,
        E11,
        Brick,
        block,
        Canongear,
        Canonshoot,
        Checkpoint,
        Danger,
        Coin,
        Weapon,
        Star,
        Item,
        Buttonclickin,
        Buttonclickout,
        Homeamb,
        Amb1,
        Amb2,
        Amb3,
        Win,
        lose,
        Buydone,
        Wedy,
        Power;
    public AudioClip ring;
    private float _soundVolume, _musicVolume;

    public float SoundVolume
    {
        get { return _soundVolume; }
        // Only sources that are playing at that moment are updated here; idle ones get the new
        // volume when PlaySound next walks the pool.
        set
        {
            _soundVolume = value;
            PlayerPrefs.SetFloat("sound", value);
            foreach (AudioSource item in Sources)
            {
                if (item.isPlaying)
                {
                    item.volume = value;
                }
            }
        }
    }
    public float MusicVolume
    {
        get { return _musicVolume; }
        set
        {
            _musicVolume = value;
            PlayerPrefs.SetFloat("music", value);
            Backgound.volume = value;

        }

    }

    private void Awake()
    {
        Instance = this;
        Load();
    }

    private void Load()
    {
        SoundVolume = PlayerPrefs.GetFloat("sound", 1);
        MusicVolume = PlayerPrefs.GetFloat("music", 1);

    }

    public void PlaySound(Vector3 pos, AudioClip clip, float volumn = 0)
    {
        // Positional effects farther than 8 units from the player are dropped, so this overload
        // needs PlayerController_Mobile.Ins to exist.
        if (Vector3.Distance(pos, PlayerController_Mobile.Ins.transform.position) > 8) return;

        // Every source visited gets the current volume, and the first idle one is reused. A new
        // AudioSource is added only when all are busy, so the pool grows to the peak number of
        // overlapping sounds.
        foreach (AudioSource item in Sources)
        {
            item.volume = SoundVolume;
            if (item.isPlaying) continue;
            item.clip = clip;
            item.Play();
            return;
        }
        AudioSource newAudio = gameObject.AddComponent<AudioSource>();
        newAudio.clip = clip;
        newAudio.volume = SoundVolume;
        newAudio.Play();
        Sources.Add(newAudio);
    }
    public void PlaySound( AudioClip clip)
    {
        foreach (AudioSource item in Sources)
        {
            item.volume = SoundVolume;
            if (item.isPlaying) continue;
            item.clip = clip;
            item.Play();
            return;
        }
        AudioSource newAudio = gameObject.AddComponent<AudioSource>();
        newAudio.clip = clip;
        newAudio.volume = SoundVolume;
        newAudio.Play();
        Sources.Add(newAudio);
    }
    public void PlayBgMusic(AudioClip clip, float volumn = 0, bool loop = true)
    {
        Backgound.volume = MusicVolume;
        Backgound.clip = clip;
        Backgound.loop = loop;
        Backgound.Play();
    }
    public void StopBgMusic()
    {
        // Pause keeps the clip position, but the next PlayBgMusic assigns a clip and plays it from
        // the start.
        Backgound.Pause();
    }
}
