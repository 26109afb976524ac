/*
 * Keeps the sandbox score: it counts full rotations of the stickman's root spine as frontflips or
 * backflips, adds up air time and damage, and folds them into the final score when GameManager
 * raises OnEnd. Flip points depend on the TrickScore entry whose name matches the active spring
 * state. OnInitialized must run after the stickman exists so that slc and lastRotation are set,
 * and rootSpine has to be assigned by other code before Update does anything.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SandboxGameResult
{
    public int damageScore;
    public int backflips;
    public int frontflips;
    public int bonesBreaks;
    public float airTime;
    public int score;
}


/// <summary>
/// Each frame, the unsigned angle since the last frame is added to flipCounter with a sign taken
/// from the change in z; one full signed turn awards a flip and resets the counter.
/// </summary>
public class StickmanSandboxCounter : MonoBehaviour
{
    #region Variables

    #region public

    public static StickmanSandboxCounter instance;
    public static StickmanLimbsController slc;

    [HideInInspector]
    public Transform rootSpine;

    [Header("Statistics")]
    public SandboxGameResult gameResult;
    public TrickScore[] tricksScores;
    public TrickScore currentTrickScore;

    [Header("Graphics")]
    public Transform _trickText;

    private float flipCounter;
    private Quaternion lastRotation;

    [Header("Damage handling")]
    public float minDamageThreshold = 10f;
    public float damageToScoreMultiplier = 1f;

    public float airTimeToScoreMultiplier = 20f;

    #endregion

    #region Private

    #endregion


    #endregion

    #region Functions

    #region Unity

    private void Awake()
    {
        instance = this;
        gameResult = new SandboxGameResult();

        // Starts from the first trick entry until a spring state picks another one.
        currentTrickScore = tricksScores[0];
    }

    /// <summary>
    /// Subscribing in OnEnable and unsubscribing in OnDisable means a disabled counter receives no
    /// game events.
    /// </summary>
    private void OnEnable()
    {
        GameManager.OnSpringStateActivated += OnSpringChanged;
        GameManager.OnEnd += CalculateScore;
    }

    private void OnDisable()
    {
        GameManager.OnSpringStateActivated -= OnSpringChanged;
        GameManager.OnEnd -= CalculateScore;
    }
    private void Update()
    {
        if (rootSpine)
        {
            float currentRotationDelta = Quaternion.Angle(rootSpine.rotation, lastRotation);
            float lastAngle = lastRotation.eulerAngles.z;
            float currentAngle = rootSpine.rotation.eulerAngles.z;
            int direction = 0;
            // if difference is less then 180 degree then simple comparison
            if (Mathf.Abs(currentAngle - lastAngle) < 180)
            {
                direction = (currentAngle > lastAngle) ? -1 : 1;
            }
            else
            {
                // if difference is greater then 180 degree then inverse comparison
                direction = (currentAngle < lastAngle) ? -1 : 1;
            }
            flipCounter += currentRotationDelta * direction;
            lastRotation = rootSpine.rotation;

            // Counterclockwise rotation, a rising z, drives the counter negative toward a
            // backflip.
            if (flipCounter > 360f)
            {
                flipCounter = 0f;
                AddFrontflip();
            }
            else if (flipCounter < -360f)
            {
                flipCounter = 0f;
                AddBackflip();
            }


            // Air time only counts while airborne and not holding anything.
            if (slc.isInAir && !slc.isGrabing)
                gameResult.airTime += Time.deltaTime;

        }
    }
    #endregion

    /// <summary>
    /// Runs once per OnEnd; flip points are already in score, so this adds damage and air time, for
    /// example 3.2 s at a multiplier of 20 adds 64.
    /// </summary>
    internal void CalculateScore()
    {
        gameResult.score += gameResult.damageScore;
        gameResult.score += Mathf.RoundToInt(gameResult.airTime * airTimeToScoreMultiplier);
    }


    public void OnInitialized()
    {
        slc = StickmanLimbsController.slc;
        lastRotation = rootSpine.rotation;
    }

    /// <summary>
    /// Hits below minDamageThreshold give nothing; 12.4 damage at a multiplier of 1 adds 12.
    /// </summary>
    public void HandleDamage(float damage)
    {
        if (damage >= minDamageThreshold)
        {
            int damageScore = Mathf.RoundToInt(damage * damageToScoreMultiplier);

            gameResult.damageScore += damageScore;



        }
    }

    #region Air Combos(DEPRACATED)

    internal void AddFrontflip()
    {
        SoundManager.instnace.PlaySoundOnce("flip", 1f, 1f);

        currentTrickScore = tricksScores[FindTrickScoreID(slc.currentSpringState.name)];

        gameResult.frontflips++;
        gameResult.score += currentTrickScore.frontflipScore;

        // The text appears 2 units from the root spine, at an integer angle from -45 to 44 degrees
        // off straight up.
        Vector3 worldPosition = rootSpine.transform.position + (Quaternion.Euler(0, 0, UnityEngine.Random.Range(-45, 45)) * Vector3.up).normalized * 2f;
        ShowTrickText(worldPosition, UnityEngine.Random.Range(-15, 15), "Frontflip ( +" + currentTrickScore.frontflipScore + " )");
    }

    internal void AddBackflip()
    {
        SoundManager.instnace.PlaySoundOnce("flip", 1f, 1f);

        currentTrickScore = tricksScores[FindTrickScoreID(slc.currentSpringState.name)];

        gameResult.backflips++;
        gameResult.score += currentTrickScore.backflipScore;

        Vector3 worldPosition = rootSpine.transform.position + (Quaternion.Euler(0, 0, UnityEngine.Random.Range(-45, 45)) * Vector3.up).normalized * 2f;
        ShowTrickText(worldPosition, UnityEngine.Random.Range(-30, 30), "Backflip ( +" + currentTrickScore.backflipScore + " )");
    }

    internal void ShowTrickText(Vector3 worldPosition, float rotationAngle, string text)
    {
        if (WorldCanvas.instance)
        {
            Transform trickText = Instantiate(_trickText, worldPosition, Quaternion.Euler(0, 0, rotationAngle));
            trickText.SetParent(WorldCanvas.instance.transform);
            trickText.GetComponent<UnityEngine.UI.Text>().text = text;
        }
    }

    #endregion



    public void GetGameResultScore()
    {

    }

    /// <summary>
    /// Resetting the counter keeps rotation made under the previous pose from counting toward a
    /// flip under the new one.
    /// </summary>
    internal void OnSpringChanged()
    {
        currentTrickScore = tricksScores[FindTrickScoreID(slc.currentSpringState.name)];

        flipCounter = 0f;
    }

    /// <summary>
    /// Returns the first entry whose trickName matches, or -1 when none does.
    /// </summary>
    private int FindTrickScoreID(string _trickName)
    {
        int trickScoreID = -1;

        for (int i = 0; i < tricksScores.Length; i++)
            if (tricksScores[i].trickName == _trickName) { trickScoreID = i; break; }

        return trickScoreID;
    }

    #endregion


}
