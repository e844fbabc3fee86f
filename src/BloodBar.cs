/*
 * Draws a health bar with IMGUI as three textures: a background, a fill at the target value, and a
 * fade layer that eases toward it. In HUD mode the rects stay fixed on screen after Start adjusts
 * them once for the anchor. Otherwise LateUpdate places them over this object's projected position
 * each frame and narrows them as the camera moves away. changeValue sets a clamped target for the
 * fade to follow, while setValue sets both values at once.
 */
using UnityEngine;

public class BloodBar : MonoBehaviour {
	public Texture background ;
	public Texture fill;
	public Texture fade;
	
	public Rect bgRectDefault;
	public Rect fillRectDefault;
	public Rect fadeRectDefault;
	
	public bool inHUD;
	public TextAnchor anchor; 
	
	//アタッチ対象の情報を取得する変数
	Transform thisTransform;
	Camera mainCamera;
	Transform mainCameraTransform;
	//HPの現在値
	float current;
	//HPの目標値
	float target;
	//gameObjectのスクリーン上での位置情報を保持する変数
	Vector3 screenPos;
	//血條區域	
	Rect bgRect;
	Rect fillRect;
	Rect fadeRect;
	//鏡頭縮放倍數，越遠越小
	float scale = 1;
    private bool _enable = true;
    public bool Enable {
        get { return _enable; }
        set { _enable = value; }
    }
	
	void Start () {
		current = target = 1.0f;
		//アタッチ対象の更新
		mainCamera = Camera.mainCamera;
		mainCameraTransform = mainCamera.transform;
		//座標更新（Hpをゲームオブジェクトの更新に合わせるときは同様の処理をUpdateに呼ぶ）
		thisTransform = transform;
		if (inHUD)
		{
			bgRectDefault = AdjustRect(bgRectDefault, anchor);
			fillRectDefault = AdjustRect(fillRectDefault, anchor);
			fadeRectDefault = AdjustRect(fadeRectDefault, anchor);
		}
	
	}
	
	/// <summary>
	/// Only LowerRight changes the rect, treating x and y as margins from the right and bottom. A
	/// 100-wide rect with x 10 on an 800-wide screen lands at x 690. Other anchors return the rect
	/// unchanged.
	/// </summary>
	Rect AdjustRect(Rect src, TextAnchor anchor)
	{
		Rect ret = src;
		if (anchor == TextAnchor.UpperLeft)
		{
		}
		else if (anchor == TextAnchor.LowerRight)
		{
			ret.x = Screen.width - ret.width - ret.x;
			ret.y = Screen.height - ret.height - ret.y;
		}
		return ret;
	}
	
	public void changeValue(float toTarget){
        if (toTarget <= 0) {
            toTarget = 0;
        }
        if (toTarget > 1) {
            toTarget = 1;
        }
        target = toTarget;
	}
    /// <summary>
    /// Unlike changeValue, this does no clamping and skips the fade.
    /// </summary>
    public void setValue(float toTarget) {
        current = target = toTarget;
    }
	
	void LateUpdate(){
        
		scale = 1;
		//血條初始位、寬
		bgRect = bgRectDefault;
		fillRect = fillRectDefault;
		fadeRect = fadeRectDefault;
		//如果血條位置為屏幕上的位置
		if (!inHUD)
		{
			//獲取掛件屏幕位置
			screenPos  = mainCamera.WorldToScreenPoint(thisTransform.position);
	
			//根據鏡頭距離壓縮一定的寬度
			Vector3 dist = mainCameraTransform.position - thisTransform.position;
			// Beyond 12 units the bar narrows linearly and reaches half width at 32 units or more.
			// At 22 units, t is 0.5 and scale is 0.75.
			float offset = dist.magnitude - 12;
			if (offset > 0)
			{
				float t = offset /20;
				if (t > 1)t = 1;
				//根據具體情況，計算實際詞條當前位置的基礎上去柔和，（屏幕總高度 - 屏幕y距離）轉換坐標系
				scale -= t * 0.5f;
				bgRect.width *= scale;
				fillRect.width *= scale;
				fadeRect.width *= scale;
			}
			//每個坐標的X位置-自己設定位置偏移
			//以就是在屏幕上的x位置為怪物中心位置，向左移動應該展示區域的一半
			bgRect.x = screenPos.x - bgRect.width/2 + bgRectDefault.x;
			// Screen y grows upward while GUI y grows downward, so the projected y is subtracted
			// from the screen height.
			bgRect.y =  Screen.height - screenPos.y + bgRectDefault.y;
	
			fillRect.x = screenPos.x - fillRect.width/2 + fillRectDefault.x;
			fillRect.y = Screen.height - screenPos.y + fillRectDefault.y;
	
			fadeRect.x = screenPos.x - fadeRect.width/2 + fadeRectDefault.x;
			fadeRect.y = Screen.height - screenPos.y + fadeRectDefault.y;
		}
		// current eases toward target, so after damage the fade layer trails behind the fill.
		current = Mathf.Lerp(current, target, Time.deltaTime*2);		
		fadeRect.width *= current;
		fillRect.width *=target;
		
			
	}
	
	void OnGUI () {
        if (!_enable) {
            return;
        }
		if (inHUD) {
		} else if (target <= 0 && current < 0.05) {

			// A world-space bar stops drawing once it is empty and the fade has nearly caught up.
			return;
		}
		GUI.DrawTexture(bgRect,background);
		GUI.DrawTexture(fadeRect,fade);
		GUI.DrawTexture(fillRect,fill);
	}
}
