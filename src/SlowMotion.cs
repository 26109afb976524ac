/*
 * Runs a three-phase slow-motion effect on Time.timeScale: ramp down, hold, ramp back. All three
 * phases are timed in real time, so the effect does not slow itself. The phase field guards the
 * sequence: CreateSlowMotion is ignored unless it is none, and StopSlowmotion resets it. Each ramp
 * plays a sound pitched to match the ramp's length.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlowMotion : MonoBehaviour {

    static SlowMotion _instance;
    public AudioClip slowmotionDown;
    public AudioClip slowmotionUp;

    /// <summary>
    /// Lazily creates a manager that persists across scenes when none exists; Awake also claims
    /// _instance, so one already in the scene is used instead.
    /// </summary>
    public static SlowMotion instnace {
        get {
            if(!_instance) {
                var obj = new GameObject("SlowMotionManager", typeof(SlowMotion));
                _instance = obj.GetComponent<SlowMotion>();
                DontDestroyOnLoad(obj);
            }

            return _instance;
        }
    }

    float oldTimeScale;
    float newTimeScale;
    float lerpTime = 1f;
    float delay = 1f;

    public TimeLerpPhase phase;

    private void OnEnable() {

    }

    private void Awake() {
        _instance = this;
    }

    Coroutine slowMotionCoroutine;

    // Use this for initialization
    void Start() {
    }

    /// <summary>
    /// After 3 scaled seconds, starts an effect to 0.5 with a 1 second ramp and a 2 second hold.
    /// </summary>
    IEnumerator wait() {
        yield return new WaitForSeconds(3f);
        CreateSlowMotion(0.5f, 1f, 2f);
    }

    /// <summary>
    /// The values saved here are reused later for the ramp back.
    /// </summary>
    public void CreateSlowMotion(float timeScale, float _lerpTime, float _delay) {
        if(phase != TimeLerpPhase.none)
            return;
        oldTimeScale = Time.timeScale;
        newTimeScale = timeScale;
        lerpTime = _lerpTime;
        delay = _delay;
        phase = TimeLerpPhase.slowIn;
        slowMotionCoroutine = StartCoroutine(LerpTime(Time.timeScale, timeScale, _lerpTime));
    }
    
    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Once any effect has started, the stored coroutine is non-null, so every later call resets
    /// timeScale to 1.
    /// </summary>
    public void StopSlowmotion() {
        if(slowMotionCoroutine != null) {
            Time.timeScale = 1f;
            StopAllCoroutines();
        }
        phase = TimeLerpPhase.none;
    }

    IEnumerator LerpTime(float start, float end, float time) {
        if(phase == TimeLerpPhase.slowIn) {
            // Pitch = clip length / ramp time fits the clip to the ramp: a 1 second clip over a
            // 0.5 second ramp plays at pitch 2.
            SoundManager.instnace.PlaySoundOnce("SlowmotionDown", (SoundManager.instnace.FindClipByName("SlowmotionDown").length/time), 0.6f);
            var startRealTime = Time.realtimeSinceStartup;
            while(Time.realtimeSinceStartup <= startRealTime + time) {
                // Mathf.Lerp clamps its fraction, and the assignment after the loop lands exactly
                // on end.
                Time.timeScale = Mathf.Lerp(start, end, (Time.realtimeSinceStartup - startRealTime) / time);
                yield return new WaitForSecondsRealtime(0.05f);
            }
            Time.timeScale = end;
            // The hold also uses real time; the ramp back then runs from newTimeScale to the
            // oldTimeScale saved at creation.
            StartCoroutine(waitRealTime(delay, () => {
                phase = TimeLerpPhase.slowOut;
                StartCoroutine(LerpTime(newTimeScale, oldTimeScale, lerpTime));
            }));
        } else if(phase == TimeLerpPhase.slowOut) {
            SoundManager.instnace.PlaySoundOnce("SlowmotionUp", (SoundManager.instnace.FindClipByName("SlowmotionUp").length / time), 0.6f);
            var startRealTime = Time.realtimeSinceStartup;
            while(Time.realtimeSinceStartup <= startRealTime + time) {
                Time.timeScale = Mathf.Lerp(start, end, (Time.realtimeSinceStartup - startRealTime) / time);
                yield return new WaitForSecondsRealtime(0.05f);
            }            
            Time.timeScale = end;
            phase = TimeLerpPhase.none;
        }
    }

    IEnumerator waitRealTime(float time, System.Action command) {
        yield return new WaitForSecondsRealtime(time);
        command();
    }
}
