/*
 * Holds the stickman's overlay limb transforms and maps limb names to their indices in that array.
 */
using System.Collections.Generic;
using UnityEngine;

public class OutfitTarget : MonoBehaviour {
    public Transform[] limbs;

    public static Dictionary<string, short> LIMBS = new Dictionary<string, short>
     {
      {"LOWER_SPINE", 0},
      {"ROOT_SPINE", 1},
      {"UPPER_SPINE", 2},
      {"HEAD", 3},
      {"RARM1", 4},
      {"RARM2", 5},
      {"LARM1", 6},
      {"LARM2", 7},
      {"RLEG1", 8},
      {"RLEG2", 9},
      {"RLEG3", 10},
      {"LLEG1", 11},
      {"LLEG2", 12},
      {"LLEG3", 13}
    };

    /// <summary>
    /// The overloads differ only by parameter type. A short returns the Transform, an int returns
    /// its GameObject, and a string returns the index; an unknown name throws KeyNotFoundException.
    /// </summary>
    public Transform GetLimb(short limbID) {
        return limbs[limbID];
    }

    public GameObject GetLimb(int id) {
        return limbs[id].gameObject;
    }

    public static short GetLimb(string name) {
        return LIMBS[name];
    }
}
