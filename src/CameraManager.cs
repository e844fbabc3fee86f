/*
 * Controls a full-screen fade plane through a FadeInFadeOut component and reports when a fade's
 * hold time runs out. Awake points the fader at the plane's material and starts a fade from opaque
 * black. It sets FadeInGame, which hides the plane, as the callback. FadeIn and FadeOut set the
 * color, alpha and blend time on the fader and record a hold time. Update counts that time down
 * and calls CameraFadeOver with the current flag when it reaches zero.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {

	static CameraManager _instance = null;
    
    public enum EFadeFlag {
        FLAG_FADE_IN = 0,
        FLAG_FADE_NONE,
        FLAG_FADE_OUT,
    }

    public FadeInFadeOut _fifo;
    public delegate void FadeOver(EFadeFlag ffg);
    public FadeOver CameraFadeOver;

    private float _fadeLastTime;  //fade延迟时间
    public GameObject _fadeTarget;  //fade的对象（这里使用平面Plane）
    private EFadeFlag _fadeFlag = EFadeFlag.FLAG_FADE_NONE;    //fade的标志（Fade in | Fade Out）
    public EFadeFlag FadeFlag {
        get { return _fadeFlag; }
        set { _fadeFlag = value; }
    }

    

    //提供外部获得CameraMnager实例的方法
    public static CameraManager Instance () {
        //静态变量为空时，查找场景
        if (_instance == null) {
            //在场景中查找对象
            GameObject target = GameObject.Find("CameraPivot");
            // The scene search runs only while no instance is cached; after that the stored one is
            // returned.
            _instance = target.GetComponent< CameraManager > ();
        }
        return _instance;
    }

	void Awake () {
        //开始时对象平面为全黑（唯一色）
        _fifo.ColorName = "_TintColor";
        _fifo.childMaterials = new Material[1];
        _fifo.childMaterials[0] = _fifo.gameObject.renderer.material;
        _fadeTarget = _fifo.gameObject;
        FadeOut(new Color(0.0f, 0.0f, 0.0f, 1.0f), 6.0f, 6.0f);
        CameraFadeOver = FadeInGame;
	}

    public void FadeIn (Color color, float fadeInTime, float fadeLastTime, float alphaMax) {
        _fadeTarget.SetActive(true);
        _fifo.SetColor(color);
        _fifo.CurrentAlpha = color.a;
        _fifo._MaxAlpha = alphaMax;
        _fifo.BlendTime = fadeInTime;
        _fifo.FadeIn();
        _fadeLastTime = fadeLastTime;
        FadeFlag = EFadeFlag.FLAG_FADE_IN;
    }

    public void FadeOut (Color color, float fadeOutTime, float fadeLastTime) {
        //第一步，激活物体，第二步，设置颜色，第三步设置Fade属性，最后更改Fade标志位
        _fadeTarget.SetActive(true);
        _fifo.SetColor(color);
        _fifo.CurrentAlpha = color.a;
        _fifo.BlendTime = fadeOutTime;
        _fifo.FadeOut();
        _fadeLastTime = fadeLastTime;
        FadeFlag = EFadeFlag.FLAG_FADE_OUT;
    }
	
    public void FadeInGame(EFadeFlag ffg) {
        _fadeTarget.SetActive(false);
    }

	// Update is called once per frame
	void Update () {
        if (_fadeLastTime > 0.0f) {
            _fadeLastTime -= Time.deltaTime;
            // The callback fires only when the time crosses to zero or below, so it runs once per
            // fade until a new hold time is set.
            if (_fadeLastTime <= 0.0f) {
                CameraFadeOver(FadeFlag);
            }
        }
	}
}
