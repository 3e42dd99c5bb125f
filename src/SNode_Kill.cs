/*
 * Behavior-tree action that kills a fighter outright. It sets HP to zero and plays the death
 * animation and particle when MonsterInfo allows. It then stops all actions, plays any death sound
 * and disables collision. Except for totems, it finally passes the fighter's trigger to
 * CSceneManager.AddTrigger.
 */
using UnityEngine;

public class SNode_Kill : SBehaviorTreeBase {

    public SNode_Kill() {
    }

    public override bool Init(System.Security.SecurityElement Obj) {
        return true;
    }

    public override bool Execute(CFighter Fighter) {
		Fighter.HP.Value = 0;
        // 武将死亡动画
        if (Fighter.MonsterInfo != null)
        {
            // With bDeadAnimaFlag set, the dead time is PlayAction's return value plus 0.5, so 1.2
            // becomes 1.7. Without the flag it is 0.
            Fighter.SetDeadTime(Fighter.MonsterInfo.bDeadAnimaFlag ? Fighter.PlayAction("Dead", 1, -1, true) + 0.5f : 0.0f);
            // 武将死亡特效
            if (Fighter.MonsterInfo.usDeadParticle != 0)
            {
                var particle = Single<CSceneManager>.Instance.GetParticle(Fighter.MonsterInfo.usDeadParticle);
                if (particle != null)
                {
                    var skillpart = new CSkillConfig.CSkillParticle
                    {
                        ParticleType = eParticleType.eBT_Keep,
                        usID = Fighter.MonsterInfo.usDeadParticle,
                        fLifeTime = Fighter.MonsterInfo.fDeadParticleLifeTime,
                        fMoveSpeed = 0.0f,
                        OffsetPos = Vector3.zero,
                        angle = 0.0f,
                        fDamagePeriod = 999999,
                    };
                    particle.SetParticle(skillpart, null, ref Fighter, Fighter.Position);
                }
            }
        }

		Fighter.StopAll();
		if( Fighter.DeathSoundID != 0 )
        {
            Single<CSceneManager>.Instance.PlaySound(Fighter.DeathSoundID);
        }
        // Disabling the controller's collider stops the dead fighter from colliding.
        Fighter.Controller.collider.enabled = false;
        
        // 守卫图腾不刷触发器
        if( Fighter.m_eType != eFighterType.eFT_Totem )
        {
            Single<CSceneManager>.Instance.AddTrigger(Fighter.usTrigger);
        }

		return true;	
	}
}
