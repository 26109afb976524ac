using UnityEngine;

/// <summary>
/// Removes the GameObject it sits on when Delete is called.
/// </summary>
public class TrickText : MonoBehaviour {

	public void Delete()
	{
		Destroy(gameObject);
	}
}
