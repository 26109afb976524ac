/*
 * Drives a ragdoll stickman built from limb rigidbodies: it counts air time, fails the game when
 * the root spine stays slow for too long, grabs nearby objects with temporary spring joints and
 * swaps pose springs in and out of the limbs. Two coroutines that restart themselves poll for
 * grabs every 0.1 s and for sleep and air state every 0.2 s. Pose springs are stored as
 * serializable SpringInfo records whose connected body is a limb index, and they are turned back
 * into SpringJoint2D components when a state is activated. Landing removes every pose spring but
 * leaves the grab joints in place. The static slc field, set in Awake, is what the static helpers
 * and the score counter use to reach the limbs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

[System.Serializable]
public class SpringState
{
    public string name;
    public SpringPose[] springs;

    public TrickPlace place;

    public SpringState() { }
    /// <summary>
    /// Only name and springs are taken from the source, and the springs array is shared rather than
    /// cloned, so edits to its elements show in both states.
    /// </summary>
    public SpringState(SpringState copy)
    {
        this.name = copy.name;
        springs = copy.springs;
    }
}

[System.Serializable]
public class SpringInfo
{
    /// <summary>
    /// Controller used to turn the connectedBody index back into a rigidbody when a joint is
    /// rebuilt.
    /// </summary>
    public StickmanLimbsController slc;

    public GameObject target;


    /// <summary>
    /// Live joint that these values were read from, set only for the runtime copies made in
    /// ActivateSpringState; modifiers paste into it.
    /// </summary>
    public SpringJoint2D linkToSpring;
    public bool autoConfigureConnectedAnchor;
    public bool autoConfigureDistance;
    public bool enableCollision;
    public Vector2 anchor;
    public Vector2 connectedAnchor;
    public float breakForce;
    public float breakTorque;
    public float dampingRatio;
    public float distance;
    public float frequency;
    /// <summary>
    /// Index into the controller's limbs array rather than a rigidbody reference; bodies that are
    /// not limbs are stored as 0.
    /// </summary>
    public short connectedBody;

    /// <summary>
    /// A NaN anchor or an infinite break force or torque is not copied, so that field keeps its
    /// default of zero.
    /// </summary>
    public SpringInfo(SpringJoint2D springCopy, StickmanLimbsController _slc)
    {
        slc = _slc;
        target = springCopy.gameObject;
        autoConfigureConnectedAnchor = springCopy.autoConfigureConnectedAnchor;
        autoConfigureDistance = springCopy.autoConfigureDistance;
        if (!float.IsNaN(springCopy.anchor.x) && !float.IsNaN(springCopy.anchor.y))
            this.anchor = springCopy.anchor;
        if (!float.IsInfinity(springCopy.breakForce))
            this.breakForce = springCopy.breakForce;
        if (!float.IsInfinity(springCopy.breakTorque))
            this.breakTorque = springCopy.breakTorque;
        this.connectedBody = slc.GetLimb(springCopy.connectedBody);
        this.connectedAnchor = springCopy.connectedAnchor;
        this.dampingRatio = springCopy.dampingRatio;
        this.distance = springCopy.distance;
        this.enableCollision = springCopy.enableCollision;
        this.frequency = springCopy.frequency;
    }

    /// <summary>
    /// Rebinds springInfo to _slc before resolving connectedBody, so the index is looked up in the
    /// limbs of the controller that is passed in.
    /// </summary>
    public static SpringJoint2D ToSpringJoint(SpringInfo springInfo, GameObject target, StickmanLimbsController _slc)
    {
        springInfo.slc = _slc;
        SpringJoint2D springJoint = target.AddComponent<SpringJoint2D>();
        springJoint.autoConfigureConnectedAnchor = springInfo.autoConfigureConnectedAnchor;
        springJoint.autoConfigureDistance = springInfo.autoConfigureDistance;
        if (!float.IsNaN(springInfo.anchor.x) && !float.IsNaN(springInfo.anchor.y))
            springJoint.anchor = springInfo.anchor;
        // Infinite break values are written to the joint as float.MaxValue.
        if (!float.IsInfinity(springInfo.breakForce))
            springJoint.breakForce = springInfo.breakForce;
        else
            springJoint.breakForce = float.MaxValue;
        if (!float.IsInfinity(springInfo.breakTorque))
            springJoint.breakTorque = springInfo.breakTorque;
        else
            springJoint.breakTorque = float.MaxValue;

       


        springJoint.connectedBody = springInfo.slc.GetLimb(springInfo.connectedBody);
        springJoint.connectedAnchor = springInfo.connectedAnchor;
        springJoint.dampingRatio = springInfo.dampingRatio;
        springJoint.distance = springInfo.distance;
        springJoint.enableCollision = springInfo.enableCollision;
        springJoint.frequency = springInfo.frequency;
        return springJoint;
    }
    /// <summary>
    /// Instance form of the static builder; it also rebinds slc to _slc before the connected body
    /// is resolved.
    /// </summary>
    public SpringJoint2D ToSpringJoint(GameObject target, StickmanLimbsController _slc, bool createNewSpring = true)
    {
        slc = _slc;
        SpringJoint2D springJoint = null;
        if (createNewSpring)
            springJoint = target.AddComponent<SpringJoint2D>();
        else
            springJoint = new SpringJoint2D();

        springJoint.autoConfigureConnectedAnchor = autoConfigureConnectedAnchor;
        springJoint.autoConfigureDistance = autoConfigureDistance;
        if (!float.IsNaN(anchor.x) && !float.IsNaN(anchor.y))
            springJoint.anchor = anchor;
        if (!float.IsInfinity(breakForce))
            springJoint.breakForce = breakForce;
        else
            springJoint.breakForce = float.MaxValue;
        if (!float.IsInfinity(breakTorque))
            springJoint.breakTorque = breakTorque;
        else
            springJoint.breakTorque = float.MaxValue;
        


        springJoint.connectedBody = slc.GetLimb(connectedBody);
        springJoint.connectedAnchor = connectedAnchor;
        springJoint.dampingRatio = dampingRatio;
        springJoint.distance = distance;
        springJoint.enableCollision = enableCollision;
        springJoint.frequency = frequency;

        return springJoint;
    }
}

[System.Serializable]
public class SpringPose
{
    /// <summary>
    /// Index into StickmanLimbsController.limbs, matching the LIMBS table, of the limb that carries
    /// this spring.
    /// </summary>
    public short LIMB;

    public SpringInfo spring;

    public SpringPose() { }

    /// <summary>
    /// The SpringInfo reference is shared, not copied.
    /// </summary>
    public SpringPose(SpringPose copy)
    {
        this.LIMB = copy.LIMB;

        this.spring = copy.spring;
    }
}

/// <summary>
/// Per-hand grab state; grabConnection is the joint made by CheckGrab and is left out of
/// ClearSprings.
/// </summary>
[System.Serializable]
public class GrabLimb
{
    public bool grabing;
    public SpringJoint2D grabConnection;
    public Rigidbody2D limb;
    public Vector2 anchorOffset;
}

/// <summary>
/// Takes a stored spring description and returns the values to paste into its live joint.
/// </summary>
public delegate SpringInfo SpringModify(SpringInfo spring);
public class StickmanLimbsController : MonoBehaviour
{
    /// <summary>
    /// Last controller to run Awake; the static PasteValuesToSpring and
    /// StickmanSandboxCounter.OnInitialized read it.
    /// </summary>
    public static StickmanLimbsController slc;

    public Rigidbody2D[] limbs;
    public StickmanLimb[] limbsScripts;
    public List<SpringState> springStates;

    public LayerMask airTimeMask;

    public SpringState currentSpringState;
    /// <summary>
    /// Changes on each activation, so a pending restore in springModifyDelay can tell that the pose
    /// has since been replaced.
    /// </summary>
    private int currentSpringStateID;

    public int currentEditorStateID;

    public float maxSleepTime = 2f;
    public float minSleepVelocityMagnitude = .5f;

    /// <summary>
    /// Time.time of the last sleep check in which the root spine moved fast enough.
    /// </summary>
    private float lastTimeWake;

    public bool isInAir;
    public float airTime;
    /// <summary>
    /// Unlike airTime, this resets to zero on every frame spent on the ground.
    /// </summary>
    public float airTimeCombo;

    [Header("GrabSystem")]

    public LayerMask grabMask;
    public float grabRadius = .5f;
    public GrabLimb[] grabLimbs;

    public bool autoGrab = true;
    public float grabCooldownAmount = 1f;

    public float grabForce;
    public float grabBreakForce;

    private float grabCooldown;

    public float maxGrabTime = 7.5f;

    public bool rollIsPressed = false;
    public int rotationDirection = 0;
    public float rotateSpeed = 5f;
    public bool isGrabing;
    public float lastGrabTime;

    private bool isPlayingHitSound;
    private bool isPlayingOuchSound;

    private Coroutine springModifyCoroutine;
    private bool isRunningSpringModify;
    private int runSpringStateID;
    private SpringModify lastUnmodifier;
    private SpringModify lastModifier;
    private float lastModifyTime;

    /// <summary>
    /// Maps limb names to indices in limbs, in the same order as the Limbs enum, so the limbs array
    /// must be filled in this order.
    /// </summary>
    public static Dictionary<string, short> LIMBS = new Dictionary<string, short>()
        {
            {"LOWER_SPINE",0},
            {"ROOT_SPINE",1},
            {"UPPER_SPINE",2},
            {"HEAD",3},
            {"RARM1",4},
            {"RARM2",5},
            {"LARM1",6},
            {"LARM2",7},
            {"RLEG1",8},
            {"RLEG2",9},
            {"RLEG3",10},
            {"LLEG1",11},
            {"LLEG2",12},
            {"LLEG3",13}
        };

    public enum Limbs { LOWER_SPINE, ROOT_SPINE, UPPER_SPINE, HEAD, RARM1, RARM2, LARM1, LARM2, RLEG1, RLEG2, RLEG3, LLEG1, LLEG2, LLEG3 }
    #region Functions

    #region Unity
    private void Awake()
    {
        slc = this;
    }

    void Start()
    {
        StartCoroutine(checkSleep());
        StartCoroutine(checkGrab());
    }

    void Update()
    {
        // airTime only grows, while airTimeCombo measures the current jump alone.
        if (isInAir)
        {
            airTime += Time.deltaTime;
            airTimeCombo += Time.deltaTime;
        }
        else
            airTimeCombo = 0;

        if (grabCooldown > 0)
            grabCooldown -= Time.deltaTime;


        // The torque direction is flipped unless a limb is grabbing.
        if (rollIsPressed && rotationDirection != 0)
            AddRotation(isGrabing ? rotationDirection : -rotationDirection);
    }

    /// <summary>
    /// Each run waits 0.1 s and then starts a fresh copy of itself, which gives a repeating poll
    /// for as long as the object stays active.
    /// </summary>
    IEnumerator checkGrab()
    {
        yield return new WaitForSeconds(0.1f);
        if (autoGrab)
            CheckGrab();
        StartCoroutine(checkGrab());
    }

    IEnumerator checkSleep()
    {
        yield return new WaitForSeconds(0.2f);

        //Check If need sleep

        //check Root spine velocity
        if (limbs[GetLimb("ROOT_SPINE")].velocity.sqrMagnitude >= minSleepVelocityMagnitude * minSleepVelocityMagnitude)
            lastTimeWake = Time.time;

        // Because this check runs every 0.2 s, with maxSleepTime 2 the game fails between 2.0 and
        // 2.2 s after the last fast movement.
        if (Time.time - lastTimeWake > maxSleepTime)
            GameManager.instance.FailGame();

        //Check if air
        bool newIsInAir = true;

        // The stickman counts as airborne only when no limb collider touches a layer in
        // airTimeMask.
        for (int i = 0; i < limbs.Length; i++)
        {
            if (Physics2D.IsTouchingLayers(limbs[i].GetComponent<Collider2D>(), airTimeMask))
            {
                newIsInAir = false;
                break;
            }
        }

        // On the step where it lands, all pose springs are dropped.
        if (!newIsInAir && isInAir)
            ClearSprings();

        isInAir = newIsInAir;

        StartCoroutine(checkSleep());
    }

    #endregion

    #region Graipping System
    /// <summary>
    /// Clears the bookkeeping for one grab limb without destroying its joint.
    /// </summary>
    public void RemoveGrabConnection(int jointID)
    {
        grabLimbs[jointID].grabing = false;
        grabLimbs[jointID].grabConnection = null;
    }

    internal void UnGrab()
    {
        Debug.Log("UNGRAB");
        for (int i = 0; i < grabLimbs.Length; i++)
        {
            if (grabLimbs[i].grabing)
            {
                Destroy(grabLimbs[i].grabConnection);
                grabLimbs[i].grabing = false;
            }
        }

        grabCooldown = grabCooldownAmount;

    }

    /// <summary>
    /// Each grab limb tests a circle of grabRadius at its anchor offset, turned into world space
    /// through the limb's rotation and scale.
    /// </summary>
    internal void CheckGrab()
    {
        if (grabCooldown <= 0f)
        {
            for (int i = 0; i < grabLimbs.Length; i++)
            {
                Collider2D col = Physics2D.OverlapCircle(grabLimbs[i].limb.transform.position + grabLimbs[i].limb.transform.TransformVector(grabLimbs[i].anchorOffset), grabRadius, grabMask);
                // Limbs that already hold something are skipped, so a limb never gets a second
                // grab joint.
                if (col && !grabLimbs[i].grabing)
                {
                    Debug.Log("GRAB");
                    // This timestamp is renewed by every new grab, so maxGrabTime is measured from
                    // the latest grab of any limb.
                    lastGrabTime = Time.time;
                    SpringJoint2D spring = grabLimbs[i].limb.gameObject.AddComponent<SpringJoint2D>();
                    spring.autoConfigureDistance = false;
                    spring.dampingRatio = .5f;
                    // The rest length equals the search radius, so the hand is pulled toward a
                    // point one radius away from the grabbed body's origin.
                    spring.distance = grabRadius;
                    spring.connectedBody = col.GetComponent<Rigidbody2D>();
                    spring.breakForce = grabBreakForce;
                    spring.frequency = grabForce;
                    spring.connectedAnchor = Vector2.zero;
                    spring.anchor = grabLimbs[i].anchorOffset;
                    grabLimbs[i].grabConnection = spring;
                    grabLimbs[i].grabing = true;

                    // An Interactable on the root of the grabbed hierarchy takes precedence over
                    // one on the collider itself.
                    if (col.transform.root && col.transform.root.GetComponent<Interactable>())
                        col.transform.root.GetComponent<Interactable>().Interact(true);
                    else if (col.GetComponent<Interactable>())
                        col.GetComponent<Interactable>().Interact(true);

                }
            }
        }

        // isGrabing is recomputed from every limb, so it stays true while any hand holds on.
        bool newIsGrabing = false;
        for (int i = 0; i < grabLimbs.Length; i++)
        {
            if (grabLimbs[i].grabing)
                newIsGrabing = true;
        }

        isGrabing = newIsGrabing;

        // Holding on past maxGrabTime forces a release, and UnGrab then sets the cooldown to
        // grabCooldownAmount.
        if (isGrabing && Time.time > lastGrabTime + maxGrabTime)
        {
            ShowGrabBreakNotififcation();
            grabCooldown = .5f;

            UnGrab();
        }
    }

    private void ShowGrabBreakNotififcation()
    {
        if (WorldCanvas.instance)
        {
            // The prefab is loaded from Resources each time and placed 5 units above the root
            // spine.
            Transform text = Instantiate(Resources.Load<Transform>("Prefabs/WorldText"), limbs[GetLimb("ROOT_SPINE")].transform.position + Vector3.up * 5f, Quaternion.identity);
            text.SetParent(WorldCanvas.instance.transform);
            text.GetComponent<UnityEngine.UI.Text>().text = "UNGRAB!";
            text.GetComponent<UnityEngine.UI.Text>().color = Color.red;
        }
    }
    #endregion

    #region Frontflips and backflips system [DEPRECATED]
    internal void CheckAirTime()
    {

    }
    #endregion

    #region Damage system

    public void HandleDamage(float damage)
    {
        if (StickmanSandboxCounter.instance)
            StickmanSandboxCounter.instance.HandleDamage(damage);
    }

    /// <summary>
    /// The flag stops the hit sound from overlapping itself until one clip length has passed.
    /// </summary>
    public void PlayHitSound()
    {
        if (!isPlayingHitSound)
        {
            isPlayingHitSound = true;

            SoundManager.instnace.PlaySoundOnce("hit",1f,1f);
            StartCoroutine(run(delegate
            {
                isPlayingHitSound = false;
            }, SoundManager.instnace.FindClipByName("hit").length));
        }

    }
    public void PlayOuchSound()
    {
        if (!isPlayingOuchSound)
        {
            isPlayingOuchSound = true;

            SoundManager.instnace.PlaySoundOnce(SoundManager.instnace.FindClipByName("Ouch"), 1f);
            StartCoroutine(run(delegate
            {
                isPlayingOuchSound = false;
            }, SoundManager.instnace.FindClipByName("Ouch").length));
        }
    }

    /// <summary>
    /// Waits delay seconds of scaled time and then invokes function; the two sound methods use it
    /// to clear their flags.
    /// </summary>
    IEnumerator run(System.Action function, float delay)
    {
        yield return new WaitForSeconds(delay);
        function();
    }

    #endregion

    #region Limbs Physics Setup
    /// <summary>
    /// Copies pose by index, so _limbs must list the same limbs in the same order; empty input, or
    /// a source longer than limbs, leaves everything unchanged.
    /// </summary>
    public void CopyLimbsPositions(Rigidbody2D[] _limbs)
    {
        if (limbs.Length <= 0) return;
        if (_limbs.Length <= 0) return;
        if (_limbs.Length > limbs.Length) return;

        for (int i = 0; i < _limbs.Length; i++)
        {
            limbs[i].transform.position = _limbs[i].position;
            limbs[i].transform.rotation = _limbs[i].transform.rotation;
        }
    }

    public void SetLimbsPhysicsMode(RigidbodyType2D mode)
    {
        for (int i = 0; i < limbs.Length; i++)
            limbs[i].bodyType = mode;
    }

    public void AddVelocityToLimbs(Vector2 _velocity)
    {
        for (int i = 0; i < limbs.Length; i++)
            limbs[i].velocity += _velocity;
    }
    #endregion

    #region Trick System

    /// <summary>
    /// Dividing by timeScale keeps the torque per real second steady in slow motion; for example,
    /// rotateSpeed 5 with a deltaTime of 0.02 at timeScale 1 gives 0.1, and 0.15 while grabbing.
    /// </summary>
    public void AddRotation(int direction)
    {
        limbs[GetLimb("ROOT_SPINE")].AddTorque(direction * (isGrabing ? rotateSpeed * 1.5f : rotateSpeed) * Time.deltaTime / Time.timeScale);
    }
    #endregion

    #region Springs System


    /// <summary>
    /// Applies modifier to every linked pose spring at once, and when actionTime is not -1 it
    /// schedules unmodifier to run after that many seconds; a call made while a restore is still
    /// pending cancels that restore.
    /// </summary>
    public void ModifySpringStateJoints(SpringModify modifier, SpringModify unmodifier, float actionTime = -1f)
    {
        if (currentSpringState.springs.Length > 0)
            Debug.Log(GetLimb(currentSpringState.springs[0].LIMB).GetComponents<SpringJoint2D>().Length);

        if (isRunningSpringModify)
            StopCoroutine(springModifyCoroutine);

        lastUnmodifier = unmodifier;
        lastModifier = modifier;
        lastModifyTime = Time.time;


        for (int i = 0; i < currentSpringState.springs.Length; i++)
        {
            if (currentSpringState.springs[i].spring.linkToSpring != null)
            {
                PasteValuesToSpring(currentSpringState.springs[i].spring.linkToSpring, modifier(currentSpringState.springs[i].spring));
            }
            else
            {
                Debug.Log(GetLimb(currentSpringState.springs[i].LIMB).GetComponents<SpringJoint2D>().Length);
                Debug.Log(GetLimb(currentSpringState.springs[i].LIMB).GetComponents<SpringJoint2D>().Length);
            }
        }
        // The state ID is recorded so the delayed restore only runs if this pose is still active.
        runSpringStateID = currentSpringStateID;

        if (actionTime != -1f)
            springModifyCoroutine = StartCoroutine(springModifyDelay(actionTime));
    }

    /// <summary>
    /// After the wait, each linked joint is rebuilt from its stored SpringInfo passed through
    /// lastUnmodifier.
    /// </summary>
    private IEnumerator springModifyDelay(float time)
    {
        isRunningSpringModify = true;

        yield return new WaitForSeconds(time);
        if (runSpringStateID == currentSpringStateID)
            if (lastUnmodifier != null)
                for (int i = 0; i < currentSpringState.springs.Length; i++)
                    if (currentSpringState.springs[i].spring.linkToSpring != null)
                        PasteValuesToSpring(currentSpringState.springs[i].spring.linkToSpring, lastUnmodifier(currentSpringState.springs[i].spring));

        isRunningSpringModify = false;
    }

    /// <summary>
    /// Removes every SpringJoint2D on every limb except the live grab joints; DestroyImmediate is
    /// used outside play mode, where Destroy cannot be called.
    /// </summary>
    public void ClearSprings()
    {
        for (int i = 0; i < limbs.Length; i++)
        {
            SpringJoint2D[] limbSprings = limbs[i].GetComponents<SpringJoint2D>();
            for (int j = 0; j < limbSprings.Length; j++)
                if (System.Array.Exists(grabLimbs, grab => grab.grabConnection == limbSprings[j]))
                    continue;
                else if (Application.isPlaying)
                    Destroy(limbSprings[j]);
                else
                    DestroyImmediate(limbSprings[j]);
        }
    }

    /// <summary>
    /// In play mode a state is only applied while airborne unless ignoreNonAir is set, and in the
    /// editor it is always applied; an out-of-range ID does nothing.
    /// </summary>
    public void ActivateSpringState(int stateID, bool ignoreNonAir = false)
    {
        if (stateID < 0 || stateID >= springStates.Count) return;

        //Not activate state if it isn't in Air
        if (Application.isPlaying)
            if (!ignoreNonAir && !isInAir) return;

        // Old joints are removed before the new ones are added; otherwise the two sets of springs
        // would act on the limbs together.
        ClearSprings();

        currentSpringState = null;


        currentSpringState = new SpringState();

        currentSpringStateID = stateID;

        List<SpringPose> springs = new List<SpringPose>();
        for (int i = 0; i < springStates[stateID].springs.Length; i++)
        {
            // A new joint is built from the stored description and then read back into a fresh
            // SpringInfo linked to that joint, so later modifiers change the live joint and leave
            // the stored state alone.
            SpringJoint2D spring = springStates[stateID].springs[i].spring.ToSpringJoint(GetLimb(springStates[stateID].springs[i].LIMB).gameObject, this);

            SpringPose newSpringPose = new SpringPose() { spring = new SpringInfo(spring, this) { linkToSpring = spring }, LIMB = springStates[stateID].springs[i].LIMB };
            springs.Add(newSpringPose);
        }

        currentSpringState.springs = springs.ToArray();

        currentSpringState.name = springStates[stateID].name;

    }

    /// <summary>
    /// Unlike the int overload, this air check also applies in edit mode; if several states share
    /// the name, the last one wins, and an unknown name gives -1, which the int overload ignores.
    /// </summary>
    public void ActivateSpringState(string stateName, bool ignoreNonAir = false)
    {
        if (!ignoreNonAir)
            if(!isInAir)
            return;

        int stateID = -1;

        for (int i = 0; i < springStates.Count; i++)
            if (springStates[i].name == stateName)
                stateID = i;

        ActivateSpringState(stateID, ignoreNonAir);
    }



    #endregion
    #endregion

    #region Utilities

    /// <summary>
    /// A short argument resolves here, which is why limbs[GetLimb("ROOT_SPINE")] and
    /// GetLimb(pose.LIMB) give a Rigidbody2D.
    /// </summary>
    public Rigidbody2D GetLimb(short limbID)
    {
        return limbs[limbID];
    }

    public GameObject GetLimb(int id)
    {
        return limbs[id].gameObject;
    }

    /// <summary>
    /// An unknown name throws KeyNotFoundException from the dictionary.
    /// </summary>
    public static short GetLimb(string name)
    {
        return LIMBS[name];
    }

    /// <summary>
    /// Linear search over limbs that returns 0, the first limb, when the body is not found.
    /// </summary>
    public short GetLimb(Rigidbody2D limb)
    {
        for (int i = 0; i < limbs.Length; i++)
            if (limbs[i] == limb)
                return (short)i;
        return 0;
    }

    /// <summary>
    /// Adds a second joint on the same GameObject and copies the connected body by reference, not
    /// by index; NaN or infinite values keep the new joint's defaults.
    /// </summary>
    public static SpringJoint2D CopyToNewSpring(SpringJoint2D springCopy)
    {
        SpringJoint2D spring = springCopy.gameObject.AddComponent<SpringJoint2D>();
        spring.autoConfigureConnectedAnchor = springCopy.autoConfigureConnectedAnchor;
        spring.autoConfigureDistance = springCopy.autoConfigureDistance;
        if (!float.IsNaN(springCopy.anchor.x) && !float.IsNaN(springCopy.anchor.y))
            spring.anchor = springCopy.anchor;
        if(!float.IsInfinity(springCopy.breakForce))
            spring.breakForce = springCopy.breakForce;
        if (!float.IsInfinity(springCopy.breakTorque))
            spring.breakTorque = springCopy.breakTorque;
        spring.connectedBody = springCopy.connectedBody;
        spring.connectedAnchor = springCopy.connectedAnchor;
        spring.dampingRatio = springCopy.dampingRatio;
        spring.distance = springCopy.distance;
        spring.enableCollision = springCopy.enableCollision;
        spring.frequency = springCopy.frequency;


        return spring;
    }

    /// <summary>
    /// Overwrites an existing joint with stored values, resolving the connected body through the
    /// static slc, so a controller must have run Awake first; a NaN anchor or infinite break values
    /// leave the joint's current ones unchanged.
    /// </summary>
    public static void PasteValuesToSpring(SpringJoint2D target, SpringInfo springCopy)
    {
        Debug.Log(target);
        target.autoConfigureConnectedAnchor = springCopy.autoConfigureConnectedAnchor;
        target.autoConfigureDistance = springCopy.autoConfigureDistance;
        if (!float.IsNaN(springCopy.anchor.x) && !float.IsNaN(springCopy.anchor.y))
            target.anchor = springCopy.anchor;
        if (!float.IsInfinity(springCopy.breakForce))
            target.breakForce = springCopy.breakForce;
        if (!float.IsInfinity(springCopy.breakTorque))
            target.breakTorque = springCopy.breakTorque;

        target.connectedBody = slc.GetLimb(springCopy.connectedBody);
        target.connectedAnchor = springCopy.connectedAnchor;
        target.dampingRatio = springCopy.dampingRatio;
        target.distance = springCopy.distance;
        target.enableCollision = springCopy.enableCollision;
        target.frequency = springCopy.frequency;
    }

    #endregion


}
