/*
 * Fades the door out once its state is OPEN by lowering the _TintColor alpha each frame,
 * deactivating haizi when alpha drops below zero. After 2.5 seconds it restores alpha to 1, points
 * the tagged scene camera back at the player, and destroys itself.
 */
using UnityEngine;

public class DoorInScene : MonoBehaviour {

    public EnemyStatic.DoorState state;//门的现在状态
    public Material men;//门的材质
    private Color tc;
    public Transform haizi;

    private float stayTimes = 2.5f;//门没那么快消失
	// Use this for initialization
	void Start () {
        tc = men.GetColor("_TintColor");
        tc.a = 1f;
        men.SetColor("_TintColor", tc);
	}
	
	// Update is called once per frame
	void Update () {
        
        if (state == EnemyStatic.DoorState.OPEN)
        {
            Color c = men.GetColor("_TintColor");
            stayTimes -= Time.deltaTime;
            if (stayTimes < 0)
            {
                c.a = 1;
                men.SetColor("_TintColor", c);
                GameObject sceneCamera = GameObject.FindWithTag("CameraInScene");
                sceneCamera.GetComponent<FollowTransform>().targetTransform = PlayerLogicManager.Instance().ThisTransform;
                Destroy(this.gameObject);
                return;
            }
            // Alpha falls by 0.015 per frame, not per second, so from 1 it passes zero after 67
            // frames, about 1.1 seconds at 60 fps, well before the 2.5 second timer runs out.
            c.a -= 0.015f;
            men.SetColor("_TintColor", c);
            if (c.a < 0)
            {
                haizi.active = false;
            }
        }
        
       

	}
}
