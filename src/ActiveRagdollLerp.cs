/*
 * Moves each listed ragdoll bone's Rigidbody2D by a bounded step each frame, from the pose its
 * transform had in Update toward the pose the rigidbody reports in LateUpdate. Init caches the
 * rigidbodies once and sizes the parallel arrays from m_sync. Update records positions and z
 * angles into m_pos and m_rot. LateUpdate, only while updateAnimation is set, moves each body from
 * that record toward its own pose.
 */
using UnityEngine;

public class ActiveRagdollLerp : MonoBehaviour {

	private Animator anim;
	public Transform [] m_sync;
	public float syncPosStep = 0.02f;
	public float syncRotStep = 0.1f;
	public LerpInfo [] m_targets;
	private int updateCooldown;
	public int updateMaxCooldown = 3;

	private Rigidbody2D [] m_rb;
	private Vector3 [] m_pos;
	private float [] m_rot;
	private Vector3 [] m_newPos;
	private float [] m_newRot;
	public bool updateAnimation;
	public struct LerpInfo {
		public Vector3 last_pos;
		public Vector3 new_pos;
		public Vector3 last_rot;
		public Vector3 new_rot;
	};

	void Start () {
		Init ();
	}

	/// <summary>
	/// Every m_sync entry needs a Rigidbody2D, or reading its rotation throws. All arrays share
	/// m_sync's indices, so m_sync must not change length after Start.
	/// </summary>
	void Init()
	{
		anim = GetComponent<Animator>();
		anim.updateMode = AnimatorUpdateMode.Normal;

		m_rb = new Rigidbody2D[m_sync.Length];
		m_pos = new Vector3[m_sync.Length];
		m_rot = new float[m_sync.Length];

		m_newPos = new Vector3[m_sync.Length];
		m_newRot = new float[m_sync.Length];

		for(int i = 0 ; i < m_sync.Length ; i++)
		{
			m_rb[i] = m_sync[i].GetComponent<Rigidbody2D>();
			m_pos[i] = m_sync[i].position;
			m_rot[i] = m_rb[i].rotation;
		}
	}
		
	void FixedUpdate () {

	}
		
	void Update()
	{
		for(int i = 0 ; i < m_sync.Length ; i++)
		{
			m_pos[i] = m_sync[i].position;
			m_rot[i] = m_sync[i].rotation.eulerAngles.z;

			Debug.DrawLine(m_pos[i], m_pos[i] + Quaternion.Euler(0, 0, m_rot[i]) * Vector2.right, Color.red);
		}
	}

	long lastLateUpdate;
	void LateUpdate()
	{
		if (!updateAnimation) {
			return;
		}

		Debug.Log (new System.DateTime(System.DateTime.Now.Ticks - lastLateUpdate).Millisecond + " Fixed - " + Time.fixedDeltaTime);
		lastLateUpdate = System.DateTime.Now.Ticks;

		updateCooldown = 0;

		for(int i = 0 ; i < m_sync.Length ; i++) {
			m_newPos[i] = m_rb [i].position;
			m_newRot[i] = m_rb [i].rotation;
			Debug.DrawLine (m_newPos[i], m_newPos[i] + Quaternion.Euler (0, 0, m_newRot [i]) * Vector2.right);

			Quaternion q1 = Quaternion.Euler(0, 0, m_rot[i]);
			Quaternion q2 = Quaternion.Euler(0, 0, m_newRot[i]);

			// The step is a fixed distance, not a fraction. A step of 0.02 over a 0.1 gap gives t
			// = 0.2, which moves the body 0.02 units. Gaps smaller than the step clamp t to 1 and
			// land on the target, and so does a zero gap, where t is infinite.
			m_rb[i].MovePosition (Vector2.Lerp(m_pos[i], m_newPos[i], syncPosStep / (m_newPos[i] - m_pos[i]).magnitude));
			m_rb[i].MoveRotation(Quaternion.Slerp(q1, q2, syncRotStep / Quaternion.Angle(q1, q2)).eulerAngles.z);
		}
	}
}
