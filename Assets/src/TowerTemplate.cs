/*
 * Holds a tower's tunable stats and the slow, damage-over-time and buff effects it carries, each
 * as a serializable class with a Clone method. TowerStat.Clone builds a new instance, copies the
 * value fields, gives the copy fresh costs and incomes arrays, and calls Clone on its Slow, Dot
 * and BuffStat members, so editing the copy leaves the source's arrays and effect objects alone.
 * Clone does not copy the Transform, Animation and AnimationClip references, so on a cloned stat
 * they stay null.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[Serializable]
public class TowerStat{
	//overall
	public int cost=10;
	public int[] costs=new int[1];
	public float damage=5.0f;
	public float cooldown=1.0f;
	public int clipSize=5;
	public float reloadDuration=1.0f;
	public float range=10.0f;
	
	//custom add-on
	//all
	public float minRange;
	
	//AOE
	public float aoeRadius;
	
	//Stun & Slow
	public float stunDuration;
	public Slow slow;
	
	//Dotty
	public Dot dot;
	
	//Income
	public int[] incomes=new int[1];
	
	//buff
	public BuffStat buff;
	
	
	public Transform shootObject;
	public Transform barrelObject;
	public Transform turretObject;
	public Transform baseObject;
	
	public Animation turretBuildAnimationBody;
	public AnimationClip turretBuildAnimation;
	
	public Animation baseBuildAnimationBody;
	public AnimationClip baseBuildAnimation;
	
	public Animation turretFireAnimationBody;
	public AnimationClip turretFireAnimation;
	
	public Animation baseFireAnimationBody;
	public AnimationClip baseFireAnimation;
	
	public float buildDuration =1.0f;	//construction duration
	
	
	/// <summary>
	/// Needs slow, dot and buff to be non-null, because each is dereferenced. Arrays are copied
	/// element by element, so a costs array of length 3 becomes a new length-3 array with the same
	/// values.
	/// </summary>
	public TowerStat Clone(){
		TowerStat newStat=new TowerStat();
		
		newStat.cost=cost;
		newStat.costs=new int[costs.Length];
		for(int i=0; i<costs.Length; i++) newStat.costs[i]=costs[i];
		
		newStat.damage=damage;
		newStat.cooldown=cooldown;
		newStat.clipSize=clipSize;
		newStat.reloadDuration=reloadDuration;
		newStat.range=range;
		
		newStat.minRange=minRange;
	
		newStat.aoeRadius=aoeRadius;
		newStat.stunDuration=stunDuration;
		newStat.slow=slow.Clone();
		
		newStat.dot=dot.Clone();

		newStat.buff=buff.Clone();
		
		newStat.incomes=new int[incomes.Length];
		for(int i=0; i<incomes.Length; i++) newStat.incomes[i]=incomes[i];
		
		newStat.buildDuration=buildDuration;
		
		return newStat;
	}
}

[Serializable]
public class Dot{
	public float damage=1.0f;
	public float duration=3.0f;
	public float interval=0.5f;

	public Dot Clone(){
		Dot newDot=new Dot();
		
		newDot.damage=damage;
		newDot.duration=duration;
		newDot.interval=interval;
		
		return newDot;
	}
}

[Serializable]
public class Slow{
	/// <summary>
	/// Reachable only through GetTimeEnd and SetTimeEnd, and Clone copies it along with the public
	/// fields.
	/// </summary>
	private float timeEnd;

	public float duration=3.0f;
	public float slowFactor=0.5f;
	
	public float GetTimeEnd(){return timeEnd;}
	public void SetTimeEnd(float val){timeEnd=val;}
	
	public Slow Clone(){
		Slow newSlow=new Slow();
		
		newSlow.slowFactor=slowFactor;
		newSlow.duration=duration;
		newSlow.timeEnd=timeEnd;
		
		return newSlow;
	}
}

[Serializable]
public class BuffStat{
	[HideInInspector]
	public int buffID;
	
	public float damageBuff=0.1f;
	public float cooldownBuff=0.1f;
	public float rangeBuff=0.1f;
	public float regenHP=1.0f;
	
	public BuffStat Clone(){
		BuffStat newBuffStat=new BuffStat();
		
		newBuffStat.buffID=buffID;
		
		newBuffStat.damageBuff=damageBuff;
		newBuffStat.cooldownBuff=cooldownBuff;
		newBuffStat.rangeBuff=rangeBuff;
		newBuffStat.regenHP=regenHP;
		
		return newBuffStat;
	}
}
