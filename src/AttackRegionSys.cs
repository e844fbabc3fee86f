/*
 * Applies area damage. FireCapsuleDamage sets the attacker's hurt type and hurts each pool object
 * within radius of target on the ground plane.
 */
using UnityEngine;

public class AttackRegionSys : MonoBehaviour {

    // Use this for initialization
    void Start () {
	    
    }

    // Update is called once per frame
    void Update () {
	
    }

    public static void FireCapsuleDamage(float radius, Vector3 target, Attacker attacker, Attacker.HurtType hurttype, GameObject[] targetPool) {
        attacker._hurtType = hurttype;
        foreach (GameObject ins in targetPool) {
            if (ins != null) {
                Vector3 instancePos = ins.transform.position - target;
                instancePos.y = 0.0f;//disregard y axis
                // Squared distances are compared: radius 2 hits objects closer than 2 units
                // (squared distance under 4). Each object also needs an EnemyController, an
                // allowed collision type and hit points above zero.
                float distance = instancePos.sqrMagnitude;
                EnemyController ec = ins.gameObject.GetComponent<EnemyController>();
                if (attacker.CanCollisionWith(ec.ObjectType) && radius * radius > distance && ec.HitPoint > 0.0f) {
                    ec.OnHurtRegion(attacker);
                }
            }
        }
    }
}
