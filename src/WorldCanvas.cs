/*
 * Exposes the last awakened WorldCanvas as a static instance and has no other behaviour.
 */
using UnityEngine;

public class WorldCanvas : MonoBehaviour {

	public static WorldCanvas instance;

	void Awake()
	{
		instance = this;
	}

}
