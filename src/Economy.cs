/*
 * The player's coins, kept in PlayerPrefs "money". The manager is created on demand and kept across
 * scenes.
 */
using UnityEngine;

public class Economy : MonoBehaviour {
    static Economy _instance;

    public static Economy instance {
        get {
            if(!_instance) {
                var obj = new GameObject("Economy", typeof(Economy));
                _instance = obj.GetComponent<Economy>();
                DontDestroyOnLoad(obj);
            }

            return _instance;
        }
    }

    public int money {
        get { return PlayerPrefs.GetInt("money", 0); }
    }

    /// <summary>
    /// A negative amount spends.
    /// </summary>
    public void AddMoney(int amount) {
        PlayerPrefs.SetInt("money", money + amount);
        PlayerPrefs.Save();
    }
}
