/*
 * Holds one damage amount and an optional target; the one-argument constructor leaves target null.
 */
using UnityEngine;

/// <summary>
/// Damage record.
/// </summary>
public class Damage
{
	public float damage;
	public object target;
	
	public Damage(float damage, object target){
		this.damage = damage;
		this.target = target;
	}
	
	public Damage(float damage){
		this.damage = damage;
		this.target = null;
	}
}
