/*
 * Each frame appends every tracked transform's position to its own LineRenderer, so each line
 * grows into that object's path.
 */
using UnityEngine;

[System.Serializable]
public class Trackable
{
	public Transform trackable;
	public LineRenderer line;
}

public class PathDrawer : MonoBehaviour {

	public static PathDrawer instance;
	public Trackable[] trackables;

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		for (int i = 0; i < trackables.Length; i++)
		{
			// Missing or destroyed transforms are skipped.
			if (trackables[i].trackable)
			{
				trackables[i].line.positionCount++;
				trackables[i].line.SetPosition(trackables[i].line.positionCount - 1, trackables[i].trackable.position);
			}
		}
	}
}
