/*
 * Holds the arrow object reference and exposes the most recently awakened instance through
 * Instance.
 */
using UnityEngine;

public class ArrowManager : MonoBehaviour {

    public GameObject   arrowUp;        //箭头对象

    private static ArrowManager _instance;
    public static ArrowManager Instance {
        get { return _instance; }
    }

    void Awake() {
        _instance = this;
    }
    

}
