/*
 * Runs a launch pad. When the player enters its trigger while idle, slow motion starts and the
 * phase becomes waiting. A mouse release that is not over UI then aims an arrow from the
 * stickman's root spine toward the cursor, stores the direction and force, and calls Jump. If the
 * player leaves the trigger past its right edge while still waiting, a fixed "bad jump" is issued
 * instead. Reset rearms the pad for a new stickman; results are kept in public fields and the
 * static instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
/// <summary>
/// This class itself sets only none, waiting, pressed and launched.
/// </summary>
public enum LaunchPhase
{
    none, pressed, liftedFromBounds, waiting,ready,launched,landed
}
public class StickmanLauncher : MonoBehaviour
{
    public static StickmanLauncher instance;
    public LaunchPhase launchPhase;
    public Vector2 launchDirection;
    public float forcePercent;
    private Vector3 firstPoint, secondPoint;

    public Transform arrow, arrowHead;

    public float maxLength = 5;

    private Transform stickmanTransform;

    private Transform stickmanRootBone;
    private BoxCollider2D triggerCollider;
    private float rightPointX;
    private float startArrowHeadXSize;
    void Awake()
    {
        instance = this;
        triggerCollider = GetComponent<BoxCollider2D>();
        // The world x of the trigger box's right edge, used for the bad-jump test. It is computed
        // once here, so moving the pad later does not update it.
        rightPointX = transform.position.x+triggerCollider.size.x/2+triggerCollider.offset.x;
        startArrowHeadXSize = arrowHead.localScale.x;
        // The arrow head starts hidden at zero x scale; its original width is kept so it can be
        // restored when aiming.
        arrowHead.localScale = new Vector3(0, arrowHead.localScale.y,arrowHead.localScale.z);
    }

    // Update is called once per frame
    void Update()
    {
        if (launchPhase == LaunchPhase.waiting)
        {
            // If Reset gave no root bone, it is looked up from the state machine on the first
            // waiting frame, and aiming starts on the next frame.
            if (stickmanRootBone == null)
            {
                stickmanRootBone = StickmanStateMachine.instance.limbs[StickmanLimbsController.GetLimb("ROOT_SPINE")].transform;
            }
            else
            {
                Vector3 center = stickmanRootBone.transform.position;

                // The launch fires on button release, not on press, and clicks over UI are
                // ignored.
                if (Input.GetMouseButtonUp(0) && !EventSystem.current.IsPointerOverGameObject())
                {
                    launchPhase = LaunchPhase.pressed;
                    Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    mousePos.z = 0;
                    firstPoint = center;
                    secondPoint = mousePos;
                    arrow.transform.position = center;
                    // The arrow's length is the cursor distance capped at maxLength. With
                    // maxLength 5, a cursor 8 units away gives length 5 and force 1, and 2 units
                    // away gives force 0.4.
                    arrowHead.position = arrow.position + (mousePos - arrow.position).normalized * Mathf.Clamp((mousePos - center).magnitude, 0, maxLength);
                    arrowHead.rotation = Quaternion.FromToRotation(arrow.right, mousePos - center);
                    arrowHead.localScale = new Vector3(startArrowHeadXSize, arrowHead.localScale.y, arrowHead.localScale.z);
                    arrow.rotation = Quaternion.FromToRotation(arrow.right, mousePos - center);
                    arrow.localScale = new Vector3(Mathf.Clamp((mousePos - center).magnitude, 0, maxLength), arrow.localScale.y, arrow.localScale.z);

                    // Adding two units upward before normalising tilts every launch up. A cursor
                    // offset of (3,0) becomes (3,2), which normalises to about (0.83,0.55).
                    launchDirection = (mousePos - center + Vector3.up * 2).normalized;
                    forcePercent = Mathf.Clamp01((mousePos - center).magnitude / maxLength);

                    StickmanStateMachine.instance.Jump();
                    // The phase is now pressed, so the exit handler's bad-jump branch no longer
                    // applies.
                    triggerCollider.enabled = false;

                }
            }
        }
    }

    /// <summary>
    /// Rearms the pad: clears aim and force, hides the arrow and its head, re-enables the trigger,
    /// and stores the given stickman and root bone.
    /// </summary>
    public void Reset(Transform _stickman,Transform _stickmanRootBone)
    {
        launchPhase = LaunchPhase.none;
        launchDirection = Vector2.zero;
        forcePercent = 0;
        arrow.transform.localScale = new Vector3(0, arrow.transform.localScale.y, arrow.transform.localScale.z);
        stickmanTransform = _stickman;
        stickmanRootBone = _stickmanRootBone;
        triggerCollider.enabled = true;
        arrow.position = Vector3.zero;
        arrow.rotation = Quaternion.identity;
        arrowHead.localScale = new Vector3(0, arrowHead.localScale.y, arrowHead.localScale.z);
    }

    void SelectDirection()
    {
        SlowMotion.instnace.CreateSlowMotion(0.2f, 0.5f, 1f);
        launchPhase = LaunchPhase.waiting;
        // The stickman transform is taken from the state machine singleton, replacing the one
        // Reset stored.
        stickmanTransform= StickmanStateMachine.instance.transform;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // The tag is checked on the collider's root object, so contact by any limb counts, but
        // only while the pad is idle.
        if(launchPhase==LaunchPhase.none && col.transform.root.tag == "Player")
        {
            SelectDirection();

        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.transform.root.tag == "Player")
        {
            // Leaving past the right edge before clicking forces a fixed launch: direction (1,0.5)
            // normalised to about (0.89,0.45), at 40% force.
            if(StickmanStateMachine.instance.transform.position.x>rightPointX && launchPhase==LaunchPhase.waiting)
            {
                launchPhase = LaunchPhase.launched;
                Debug.LogError("BADJUMP");
                launchDirection = new Vector3(1, 0.5f, 0).normalized;
                forcePercent = 0.4f;
                StickmanStateMachine.instance.BadJump();
            }
        }
    }


}
