/*
 * On hit, every living Fruit within radius 30 of the bonus is made to disappear.
 */
using UnityEngine;

public class BonusShake : Bonus
{
	public BonusShake(){}
	
	protected override void CallHit(object sender){
		base.CallHit(sender);
		foreach (Collider c in Physics.OverlapSphere(transform.position, 30f)){
			Fruit script = (Fruit)c.gameObject.GetComponent(typeof(Fruit));
			if (script != null && script.State == eState.Alive)
				script.State = eState.Disappeared;
		}
	}
}
