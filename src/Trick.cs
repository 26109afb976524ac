/*
 * Serializable data for one shop trick: name, description, price, unlock flag and icon.
 */
using UnityEngine;

[System.Serializable]
public class Trick {
	public string trickName;
	[TextArea]
	public string trickDescription;
	public int cost;
	public bool unlocked;
	public Sprite sprite;
}
