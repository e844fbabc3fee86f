/*
 * Describes one attack: its owner, damage amount, hurt type and effect type. Targets such as
 * EnemyController.OnHurtRegion read these values. The collision callbacks are empty, so the
 * component itself reacts to nothing.
 */
using UnityEngine;

public class Attacker : IObjectEW {

    public enum HurtType {
        HURT = 0,   //受伤害
        KNOCKBACK,  //力击退
        POBATI,     //破霸体，执行falldown
        NONE,       //其他情况
    }

    /// <summary>
    /// Values count up from 0 in declaration order, so inserting a member shifts the number of
    /// every later member.
    /// </summary>
    public enum EffectType {
        SWORD_ATTACK = 0,
        LONG_ATTACK,
        DOUBLE_ATTACK,

        LaserCastBULLET_ATTACK,
        FireRayBULLET_ATTACK,
        ThunderBoltBULLET_ATTACK,
        PunisherBULLET_ATTACK,
        OutsiderBULLET_ATTACK,
        IceSoulBULLET_ATTACK,
        DeathPenaltyBULLET_ATTACK,
        CouquerorBULLET_ATTACK,
        PeacemakerBULLET_ATTACK,
        MaxRayBULLET_ATTACK,

        SWORD_SKILL1_ATTACK,
        SWORD_SKILL2_ATTACK,
        SWORD_SKILL4_ATTACK,
        SWORD_SKILL5_ATTACK,

        LONG_SKILL1_ATTACK,
        LONG_SKILL2_ATTACK,
        LONG_SKILL4_ATTACK,
        LONG_SKILL5_ATTACK,

        DOUBLE_SKILL1_ATTACK,
        DOUBLE_SKILL2_ATTACK,
        DOUBLE_SKILL4_ATTACK,
        DOUBLE_SKILL5_ATTACK,
    }



    public IObjectEW _attackerOwner;   //owner记录颜色，用于跳分下的判断
    public float _damage = 1.0f;        //间接伤害量
    public HurtType _hurtType = HurtType.HURT;     //受伤类型
    public float _backXISHU = 1.0f;
    public EffectType _effectType = EffectType.SWORD_ATTACK;    //特效类型
    public Transform skillTransform;

    /// <summary>
    /// Owner and Damage only wrap the public fields, so writing through the property or through the
    /// field has the same effect.
    /// </summary>
    public IObjectEW Owner {
        get { return _attackerOwner; }
        set { _attackerOwner = value; }
    }

    public float Damage {
        get { return _damage; }
        set { _damage = value; }
    }

	void OnCollisionEnter(Collision collision) {
        
    }

    void OnCollisionStay(Collision collision) {
        
    }

    void OnCollisionExit(Collision collision) {
        
    }
}
