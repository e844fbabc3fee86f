/*
 * Keeps the most recently awakened instance as Instance and hands out bar objects by index.
 */
using UnityEngine;

public class BloodBarManager : MonoBehaviour {

    public GameObject[] bars;

    private static BloodBarManager _instance;
    public static BloodBarManager Instance {
        get { return _instance; }
    }

    void Awake() {
        _instance = this;
    }

    public GameObject GetBloodBar(int index) {
        if (bars == null) {
            return null;
        }
        // An out-of-range index or a missing array returns null instead of throwing.
        if (index < 0 || index > bars.Length - 1) {
            return null;
        }
        return bars[index];
    }
}
