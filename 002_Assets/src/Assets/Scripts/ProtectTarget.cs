/*
 * Tracks the health of an NPC that must be protected. While StoryController.isProtectMode is set,
 * damage from either side lowers hp, shows it as a percentage on numGroupSign and reports the hp
 * fraction to the object named StoryController. At 0 hp the target is untagged, sends OnNPCDie and
 * is destroyed.
 */
using UnityEngine;
using System.Collections;

public class ProtectTarget : MonoBehaviour 
{
	private float maxHp;
	private StoryController sc;
	public float hp = 100;

    public NumGroupSign numGroupSign;

	void Start()
	{
		sc = GameObject.Find("StoryController").GetComponent<StoryController>();
		maxHp = hp;
		sc.OnNPCUpdateHp(hp/maxHp);
	}

	void Update() {
	
	}

	public void ApplyDamageFromLeft(Damage d) 
	{
		ApplyDamage(d);
	}

	public void ApplyDamageFromRight(Damage d)
	{
		ApplyDamage(d);
	}
	public void ApplyDamage(Damage d)
	{
		
		var hitDamage = d.damage;
		if (sc.isProtectMode) {
			if (hp > 0) 
			{			
				hp -= hitDamage;
                // The percentage is truncated and kept at 1 or more: hp 0.5 of 100 gives 0 and
                // shows 1. Even the killing hit shows 1; 0 appears only on hits after hp has
                // reached 0.
                int hpPercent = (int)((hp / maxHp) * 100);
                if (hpPercent < 0) hpPercent = 0;

                if (hpPercent == 0) hpPercent = 1;

                numGroupSign.setNum(hpPercent);
				if (hp <= 0)
				{
					hp = 0;
					StartCoroutine(die());
				}
			}
			else 
			{
				if (sc.isProtectMode)
					numGroupSign.setNum(0);
			}
			sc.OnNPCUpdateHp(hp/maxHp);
		}
	}

	public virtual IEnumerator die()
	{
		gameObject.tag = "Untagged";
		yield return new WaitForSeconds(0);
		GameObject.Find("StoryController").SendMessage("OnNPCDie");
		Destroy(gameObject);
	}
}
