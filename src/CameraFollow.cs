/*
 * Keeps a 2D orthographic camera trailing the character's root spine, and runs a timed zoom and
 * return whenever GameManager raises OnStart. Awake publishes the instance and caches the Camera
 * that the currentSize setter writes to. Start picks the target and snaps to it, and Update eases
 * toward it with SmoothDamp each frame. ChangeSize runs a coroutine that tweens currentSize along
 * smoothCurve to a goal, holds, then tweens back.
 */
using UnityEngine;
using System.Collections;

public class CameraFollow : MonoBehaviour {


    public float smoothTime = 0.3F;
    public static CameraFollow instance;

    public Transform currentTarget;
    private Vector3 velocity = Vector3.zero;
    public AnimationCurve smoothCurve;

    [SerializeField] private float m_currentSize;
    public float standartSize = 8F;

    /// <summary>
    /// Only the setter pushes the size to the camera, and it needs cam from Awake. The getter
    /// returns the cached field, not the camera's live value.
    /// </summary>
    public float currentSize
    {
        get { return m_currentSize; }
        set { m_currentSize = value; cam.orthographicSize = m_currentSize; }
    }

    [Header("StartCameraEffect")]
    public CameraEffect startCameraEffect;

    bool changingSize;
    Coroutine changeSizeCoroutine;

    Camera cam;

    void OnEnable()
    {
        GameManager.OnStart += AffectCameraOnStart;
    }

    void OnDisable()
    {
        GameManager.OnStart -= AffectCameraOnStart;
    }

    void Awake()
    {
        instance = this;
        cam = GetComponent<Camera>();
    }



	// Use this for initialization
	void Start () 
    {
        currentTarget = StickmanStateMachine.instance.limbs[StickmanLimbsController.LIMBS["ROOT_SPINE"]].transform;

        if (currentTarget != null)
        {
            this.transform.position = new Vector3(currentTarget.position.x, currentTarget.position.y, this.transform.position.z);
        }

        // This overrides the inspector's smoothTime, so following is near-instant.
        smoothTime = 0.01f;
        cam.orthographicSize = currentSize;
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (currentTarget == null)
            return;

        Vector3 goalPosition = currentTarget.TransformPoint(new Vector3(0f, 0f, -10f));

        this.transform.position = Vector3.SmoothDamp(this.transform.position, goalPosition, ref velocity, smoothTime);
  
	}

    /// <summary>
    /// Snaps x and y without smoothing and needs a non-null currentTarget. Velocity is kept, so
    /// SmoothDamp resumes at its old speed.
    /// </summary>
    public void TeleportToTarget()
    {
        this.transform.position = new Vector3(currentTarget.position.x, currentTarget.position.y, this.transform.position.z); 
    }

    void AffectCameraOnStart()
    {
        ChangeSize(startCameraEffect.targetCamSize, startCameraEffect.inSmoothTime, startCameraEffect.targetTimeDelay, startCameraEffect.outSmoothTime,startCameraEffect.backCamSize);
    }


    public void ChangeSize(float _size, float _smoothTime, float _timeDelay, float _backSmoothTime, float _backSize = -1F)
    {
        // StopAllCoroutines ends every coroutine on this component, not just the old zoom. The
        // handle is never cleared, so this runs on every call after the first.
        if (changeSizeCoroutine != null)
            StopAllCoroutines();

        changeSizeCoroutine =  StartCoroutine(changeSize(_size, _smoothTime, _timeDelay,_backSmoothTime, _backSize));
    }

    IEnumerator changeSize(float goalSize, float smoothTime, float timeDelay,float backSmoothTime , float backSize)
    {
        // An interrupted zoom restarts from the midway size, and with backSize -1 it also returns
        // to that midway size.
        float startSize = currentSize;
        float _backSize = backSize;

        if (backSize == -1F)
            _backSize = startSize;


        float t = 0F;

        while (t < 1F)
        {
            // With smoothTime 5 at 60 fps, t grows by about 0.0033 per frame and reaches 1 after
            // about 300 frames. The last pass can evaluate the curve just past 1, so the size is
            // snapped to the goal afterwards.
            t += Time.deltaTime / smoothTime;
            currentSize = startSize + (goalSize - startSize) * smoothCurve.Evaluate(t);
            yield return null;
        }

        currentSize = goalSize;

        yield return new WaitForSeconds(timeDelay);

        t = 0F;

        while (t < 1F)
        {
            t += Time.deltaTime / backSmoothTime;
            currentSize = goalSize - (goalSize - _backSize) * smoothCurve.Evaluate(t);
            yield return null;
        }

        currentSize = _backSize;
        
        yield break;
    }

    [System.Serializable]
    public class CameraEffect
    {
        public float targetCamSize = 15F;
        public float inSmoothTime = 5F;
        public float targetTimeDelay = 5F;

        public float outSmoothTime = 2.5F;
        public float backCamSize = 8F;
      
    }

}
