/*
 * Shows an arrow at the screen edge pointing toward a tracked target while that target is off
 * screen, and hides the arrow otherwise. Each frame the target and player positions are projected
 * to screen space and the line through them is intersected with the screen edges. The target's
 * quadrant relative to the player picks which edge holds the arrow and a rotation of 0, 90, 180 or
 * 270 degrees. The chosen screen point is mapped to world space through the UI camera. Self and
 * Player must be set before Update runs.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {

    private Camera	_mainCamera;		//主相机
    private Camera	_uiCamera;          //UI相机
    
    private Transform	enemy;			//Y型
    private Transform	playerTransorm;				//我

    private Transform	_transform;		//箭头的Transform
    private PackedSprite	arrowSprite;//箭头的PackedSprite

    /// <summary>
    /// Added to the target's position before projecting, so the tested point is one unit above its
    /// origin.
    /// </summary>
    private Vector3	centerOffset = new Vector3(0.0f, 1.0f, 0.0f);	//偏移量，调整y型对象的原点（目前是中心位置）
    private float	screenOffset = 30.0f;	//频幕偏移值
    private float	offset = 15.0f;			//箭头坐标距离屏幕边缘的距离

    public Transform Self {
        set { enemy = value; }
    }

    public Transform Player {
        set { playerTransorm = value; }
    }

    // Use this for initialization
    void Awake() {
        //存储组件的引用
        _transform = transform;
        _mainCamera = Camera.mainCamera;
        _uiCamera = UIManager.mainCamera;
        arrowSprite = GetComponent<PackedSprite>();
    }

    // Update is called once per frame
    void Update() {
        //通过我的位置指向y型对象的位置的方向确定箭头的位置，通过两者的夹角确定箭头的旋转角度
        Vector3 enemyPos = _mainCamera.WorldToScreenPoint(enemy.position + centerOffset);
        // The target counts as off screen only when it is more than 30 pixels past an edge, for
        // example x below -30 or above Screen.width + 30.
        if (enemyPos.x < 0 - screenOffset || enemyPos.x > Screen.width + screenOffset || enemyPos.y < 0 - screenOffset || enemyPos.y > Screen.height + screenOffset) {
            //y型在屏幕外时显示箭头并设置箭头的位置
            arrowSprite.Hide(false);
            Vector3 myPos = _mainCamera.WorldToScreenPoint(playerTransorm.position);
            // The line through both screen points is y = k x + b1. pointX is where it meets the
            // bottom edge, pointY the left edge, pointX2 the top edge and pointY2 the right edge.
            float k = (myPos.y - enemyPos.y) / (myPos.x - enemyPos.x);
            float b1 = myPos.y - k * myPos.x;
            float pointX = -b1 / k;
            float pointY = b1;
            float pointX2 = (Screen.height - b1) / k;
            float pointY2 = k * Screen.width + b1;
            float pointX3 = 0f;
            float pointY3 = 0f;
            float angle = 0f;
            // Target below and left of the player: use the bottom edge if the line crosses it
            // within the screen width, otherwise the left edge.
            if (enemyPos.x < myPos.x && enemyPos.y < myPos.y) {
                if (inScreenWidth(pointX)) {
                    pointX3 = pointX;
                    pointY3 = offset;
                    angle = 180;
                } else {
                    pointX3 = offset;
                    pointY3 = pointY;
                    angle = 90;
                }
            } else if (enemyPos.x < myPos.x && enemyPos.y > myPos.y) {
                if (inScreenWidth(pointX2)) {
                    pointX3 = pointX2;
                    pointY3 = Screen.height - offset;
                    angle = 0;
                } else {
                    pointX3 = offset;
                    pointY3 = pointY;
                    angle = 90;
                }
            } else if (enemyPos.x > myPos.x && enemyPos.y > myPos.y) {
                if (inScreenWidth(pointX2)) {
                    pointX3 = pointX2;
                    pointY3 = Screen.height - offset;
                    angle = 0;
                } else {
                    pointX3 = Screen.width - offset;
                    pointY3 = pointY2;
                    angle = 270;
                }
            } else if (inScreenWidth(pointX)) {
                pointX3 = pointX;
                pointY3 = offset;
                angle = 180;
            } else {
                pointX3 = Screen.width - offset;
                pointY3 = pointY2;
                angle = 270;
            }
            
            Vector3 newPos = Vector3.zero;
            newPos.x = pointX3;
            newPos.y = pointY3;
            // The z of 300 is the distance in front of the UI camera at which the screen point is
            // placed.
            newPos.z = 300;
            _transform.position = _uiCamera.ScreenToWorldPoint(newPos);
            _transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
            
        } else {
            //y型显示在屏幕上时隐藏箭头
            arrowSprite.Hide(true);
        }
    }

    /// <summary>
    /// True for 0 &lt;= x &lt; Screen.width.
    /// </summary>
    private bool inScreenWidth(float x) {
        if (x >= 0 && x < Screen.width) {
            return true;
        }
        return false;
        
    }
    
    public void Dismiss() {
        Destroy(gameObject);
    }

}
