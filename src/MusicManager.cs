/*
 * Plays the looping music from Resources/Music. The manager is created on demand and kept across
 * scenes, so the music goes on from scene to scene.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {
    static MusicManager _instance;
    public float pitch = 1f;
    AudioSource source;

    public static MusicManager instance {
        get {
            if(!_instance) {
                var obj = new GameObject("MusicManager", typeof(MusicManager));
                _instance = obj.GetComponent<MusicManager>();
                DontDestroyOnLoad(obj);
            }

            return _instance;
        }
    }

    /// <summary>
    /// Starts the music once; later calls leave it playing.
    /// </summary>
    public void Spawn() {
        if(source)
            return;
        source = gameObject.AddComponent<AudioSource>();
        source.clip = Resources.Load<AudioClip>("Music/theme");
        source.loop = true;
        source.pitch = pitch;
        source.Play();
    }

    public void SetAudioSettings(float volume, float _pitch) {
        pitch = _pitch;
        source.volume = volume;
        source.pitch = pitch;
    }
}
