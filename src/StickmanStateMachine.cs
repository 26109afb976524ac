/*
 * Turns the animated stickman into a physics ragdoll. Awake makes the animated limbs static
 * rigidbodies, and StartRun plays the run animation. The first call to Jump or BadJump switches to
 * the physicsed state, turns off the animator and IK, and replaces the skeleton with a launched
 * physics model. Later calls do nothing. GameManager.OnEnd sets the state to staticed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StickmanStateMachine : MonoBehaviour {

	public static StickmanStateMachine instance;
	public Outfit outfit;
	public StickmanState state;
	public AudioClip[] sounds;
	public Rigidbody2D[] limbs;
	private Animator anim;
	public Transform IKRoot;
	public Transform skeletRoot;
	public Transform physicsModel;

	public Color rightColor;
	public Color leftColor;

	/// <summary>
	/// Multiplies the launcher's direction and power to give the launch velocity.
	/// </summary>
	public float jumpForce = 5f;

	void OnEnable() {
		GameManager.OnEnd += DisableControlls;
	}

	void OnDisable() {
		GameManager.OnEnd -= DisableControlls;
	}

	void Awake()
	{
		instance = this;
		anim = GetComponent<Animator>();
		SetLimbsPhysicsMode(RigidbodyType2D.Static);
	}

	void Start(){
		outfit = Outfit.instance;
		outfit.InitializeOutfit();
	}

	public void StartRun() {
		anim.enabled = true;
		anim.SetFloat("speed",1f);
		state = StickmanState.running;
	}

	/// <summary>
	/// Unlike Jump, this sets no start tricks and no path tracking. If the new model is in the air,
	/// the Stretch spring state is turned off and two lambdas set spring frequency to 0.5 and 5.
	/// </summary>
	public void BadJump() {
		if (state != StickmanState.physicsed) {
			state = StickmanState.physicsed;
			var velocity = (Vector2)anim.velocity;
			anim.enabled = false;
			IKRoot.gameObject.SetActive(false);
			SetLimbsPhysicsMode(RigidbodyType2D.Dynamic);
			CopyStickmanToPhysicsModel(velocity);

			var slc = StickmanLimbsController.slc;
			if(slc.isInAir) {
				slc.ActivateSpringState("Stretch", false);
				slc.ModifySpringStateJoints((spring) => { spring.frequency = 0.5f; return spring; }, (spring) => { spring.frequency = 5f; return spring; }, 5f);
			}
		}
	}

	public void Jump() {
		if (state != StickmanState.physicsed) {
			state = StickmanState.physicsed;
			var velocity = (Vector2)anim.velocity;
			anim.enabled = false;
			IKRoot.gameObject.SetActive(false);
			SetLimbsPhysicsMode(RigidbodyType2D.Dynamic);
			CopyStickmanToPhysicsModel(velocity);
			SetupStartTricks();
			if(PathDrawer.instance) {
				// Points the first path drawer trackable at the new model's root spine, since the
				// old skeleton is destroyed.
				PathDrawer.instance.trackables[0].trackable = StickmanLimbsController.slc.GetLimb((short)StickmanLimbsController.Limbs.ROOT_SPINE).transform;
			}
		}
	}

	public void DisableControlls() {
		state = StickmanState.staticed;
	}

	public void Update() {

	}

	/// <summary>
	/// The animated skeleton is destroyed and a physics model is spawned as a child at the same
	/// pose. The current outfit is equipped on it and the animated limb positions are copied
	/// across. Launch velocity is launchDirection × forcePercent × jumpForce, for example (1,0) ×
	/// 0.5 × 5 = (2.5,0). The camera then follows the new root spine and OnJump is raised.
	/// </summary>
	public void CopyStickmanToPhysicsModel(Vector2 _velocity) {
		Destroy(skeletRoot.gameObject);
		Transform model = Instantiate(physicsModel, transform.position, transform.rotation);
		model.SetParent(transform);

		StickmanLimbsController modelController = model.GetComponent<StickmanLimbsController>();
		outfit.target = model.GetComponent<OutfitTarget>();
		outfit.EquipOutfit(outfit.outfits[outfit.currentOutfitID].kitName);
		modelController.CopyLimbsPositions(limbs);
		modelController.SetLimbsPhysicsMode(RigidbodyType2D.Dynamic);
		modelController.AddVelocityToLimbs(StickmanLauncher.instance.launchDirection * StickmanLauncher.instance.forcePercent * jumpForce);
		Camera.main.GetComponent<CameraFollow>().currentTarget = modelController.limbs[StickmanLimbsController.GetLimb("ROOT_SPINE")].transform;

		if(GameManager.OnJump != null) {
			GameManager.OnJump();
		}
	}

	/// <summary>
	/// Turns on the Stretch spring state and gives the root spine a -200 torque, which in Unity 2D
	/// turns it clockwise.
	/// </summary>
	public void SetupStartTricks() {
		var slc = StickmanLimbsController.slc;
		slc.ActivateSpringState("Stretch", true);
		slc.limbs[StickmanLimbsController.GetLimb("ROOT_SPINE")].AddTorque(-200f);
	}

	IEnumerator run(System.Action command, float delay) {
		yield return new WaitForSeconds(delay);
		command();
	}

	/// <summary>
	/// Every limb stays simulated whatever the mode, so static limbs still collide while they do
	/// not move.
	/// </summary>
	public void SetLimbsPhysicsMode(RigidbodyType2D mode) {
		for (int i = 0; i < limbs.Length; i++)
		{
			if(mode == RigidbodyType2D.Kinematic)
				limbs[i].simulated = true;
			else
				limbs[i].simulated = true;
			limbs[i].bodyType = mode;
		}
	}

	public void PlayFootstepSound() {
		SoundManager.instnace.PlaySoundOnce("step", 1f, .5f);
	}
}
