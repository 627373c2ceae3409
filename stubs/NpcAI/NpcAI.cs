// Stand-in for the "AI Behaviors" asset pack's NpcAI and AIBehaviors_AttackData (used by Protect_Somewhere_Story only).
using UnityEngine;

public class NpcAI : MonoBehaviour
{
	public float health = 100;

	public void OnAttack(float damage) { health -= damage; }
}

public class AIBehaviors_AttackData
{
	public Transform target;
	public float damage;
}
