/*
 * Plays one-shot sounds through throwaway AudioSource objects and keeps a table of every clip
 * under Resources/Sounds, built in Awake. The manager is created on demand and kept across scenes.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    static SoundManager _instance;
    public static Sound[] sounds;

    public static SoundManager instnace {
        get {
            if(!_instance) {
                var obj = new GameObject("SoundManager", typeof(SoundManager));
                _instance = obj.GetComponent<SoundManager>();
                DontDestroyOnLoad(obj);
            }

            return _instance;
        }
    }

    private void Awake() {
        var clips = Resources.LoadAll<AudioClip>("Sounds");
        // The table is static, so each instance's Awake replaces it.
        sounds = new Sound[clips.Length];
        for(int i = 0; i < clips.Length; i++) {
            sounds[i] = new Sound();
            sounds[i].clip = clips[i];
            sounds[i].name = clips[i].name;
        }
    }

    public void PlaySoundOnce(AudioClip clip, float pitch = 1f) {
        var go = new GameObject("Sound", typeof(AudioSource));
        go.GetComponent<AudioSource>().pitch = pitch;
        go.GetComponent<AudioSource>().PlayOneShot(clip);
        // The extra 0.5 seconds lets the clip finish before its object is destroyed.
        Destroy(go, clip.length / pitch + 0.5f);
    }

    public void PlaySoundOnce(string soundName, float pitch = 1f, float volume = 1f) {
        // Loads from Resources on every call instead of using the table. A name with no clip
        // leaves clip null, and reading its length then throws.
        var clip = Resources.Load<AudioClip>("Sounds/" + soundName);
        var go = new GameObject("Sound", typeof(AudioSource));
        go.GetComponent<AudioSource>().pitch = pitch;
        go.GetComponent<AudioSource>().volume = volume;
        go.GetComponent<AudioSource>().PlayOneShot(clip);
        Destroy(go, clip.length / pitch + 0.5f);
    }

    /// <summary>
    /// Linear scan that returns the first clip with exactly this name, or null.
    /// </summary>
    public AudioClip FindClipByName(string clipName) {
        for(int i = 0; i < sounds.Length; i++) {
            if(sounds[i].name == clipName)
                return sounds[i].clip;
        }
        return null;
    }
}

public class Sound {
    public string name;
    public AudioClip clip;
}
