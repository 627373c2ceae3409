/*
 * Spawns a single boss when the event starts and reports the event done once that boss has been
 * spawned and no child FSMZombieAI is alive. GenerateZombies places the boss at a random offset
 * between zero and randomPositionRange on each axis. It uses either the generator's rotation or a
 * random yaw, passes mission and parents the boss under the generator. checkZombieAlive polls
 * isKillAll once per second, then sets isDone and raises OnEventDone.
 */
using UnityEngine;
using System.Collections;

public class ZombieBossGenerator : SZEvent
{
	public float deltaTime = 1.0f;
	public Vector3 randomPositionRange;
	public bool randomDirection = false;

	private bool isStarted = false;
	private bool isGeneratorAll = false;
	public Transform boss;

	protected IEnumerator GenerateZombies(){
		Debug.Log("GenerateZombies");
		Quaternion rotation;
		if(!randomDirection){
			rotation = transform.rotation;
		}else{
			rotation = Random.rotation;
			// Keeping only the yaw keeps the boss upright.
			rotation.eulerAngles = new Vector3(0, rotation.eulerAngles.y, 0);
		}
		
		//set zombieboss pos
		Vector3 bossPosition = new Vector3(transform.position.x + Random.Range (0, randomPositionRange.x), transform.position.y + Random.Range (0, randomPositionRange.y), transform.position.z + Random.Range (0, randomPositionRange.z));
		Transform zombieboss = Instantiate (boss, bossPosition, rotation) as Transform;
		zombieboss.gameObject.name = boss.gameObject.name;
		zombieboss.gameObject.SetActive ( true);
		zombieboss.gameObject.GetComponent<FSMZombieAI>().mission = mission;
		// aliveZombie counts children, so parenting here is what makes the boss count.
		zombieboss.parent = transform;
		isGeneratorAll = true;
		yield return null;
	}

	protected override void OnEventStart (){
		base.OnEventStart ();
		isStarted = true;
		// Flags are reset so a restarted event begins from nothing generated.
		isDone = false;
		isGeneratorAll = false;
		StartCoroutine("GenerateZombies");
		
		StartCoroutine("checkZombieAlive");
	}

	protected override void OnEventEnd (){
		base.OnEventEnd ();
		Debug.Log ("Zombie_Generator OnEventEnd");
	}

	public int aliveZombie(){
		int leftZombieCount = 0;
		// Every child is read as an FSMZombieAI; only children with isLive set are counted.
		for (int i = 0; i < transform.childCount; ++i) {
			Transform child = this.transform.GetChild(i);
			FSMZombieAI AI = child.gameObject.GetComponent<FSMZombieAI>();
			if(AI.isLive == true){
				leftZombieCount ++;
			}
		}
		return leftZombieCount;
	}

	public bool isKillAll(){
		if(aliveZombie() <= 0 && isStarted == true && isGeneratorAll == true){
			return true;
		}
		return false;
	}

	IEnumerator checkZombieAlive(){
		while (!isKillAll()) {
			yield return new WaitForSeconds(1f);
		}
		isDone = true;
		if(OnEventDone != null){
			OnEventDone(this);
		}
		yield return null;
	}

}
