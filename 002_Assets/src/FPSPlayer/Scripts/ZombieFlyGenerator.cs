/*
 * Spawns num zombies one at a time, deltaTime apart, each a random prefab from zombieList at a
 * random offset between zero and randomPositionRange per axis. Each zombie receives mission and
 * straightFlyDistance for FSMFlyZombieAI. checkZombieAlive polls once per second and finishes the
 * event once generation has ended and no child is alive. OnDrawGizmos draws the straight-flight
 * path.
 */
using UnityEngine;
using System.Collections;

public class ZombieFlyGenerator : SZEvent
{
	public int num;
	public Vector3 randomPositionRange;
	public Transform[] zombieList;
	public float deltaTime = 1.0f;

	private bool isStarted = false;
	private bool isGeneratorAll = false;

	public float straightFlyDistance = 2f;

	protected IEnumerator GenerateZombies(){
		Debug.Log("GenerateZombies");
		for (int i = 0; i < num; ++i) {
			Vector3 position = new Vector3(transform.position.x + Random.Range (0, randomPositionRange.x), transform.position.y + Random.Range (0, randomPositionRange.y), transform.position.z + Random.Range (0, randomPositionRange.z));
			// The integer overload excludes the upper bound, so any index of zombieList can be
			// picked.
			Transform t = zombieList[Random.Range(0, zombieList.Length)];
			Transform zombie = Instantiate (t, position, transform.rotation) as Transform;
			zombie.gameObject.name = t.name;
			zombie.gameObject.SetActive ( true);
			zombie.parent = transform;
			zombie.gameObject.GetComponent<FSMZombieAI>().mission = mission;
			zombie.gameObject.GetComponent<FSMFlyZombieAI>().straightFlyDistance = straightFlyDistance;
			// The wait follows every spawn, including the last, so with num 5 and deltaTime 1,
			// isGeneratorAll becomes true about 5 seconds after the start.
			yield return new WaitForSeconds (deltaTime);
		}
		isGeneratorAll = true;
	}

	protected override void OnEventStart (){
		base.OnEventStart ();
		isStarted = true;
		isDone = false;
		// Resetting keeps isKillAll from finishing before this run's zombies exist.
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

	protected void OnDrawGizmos(){
		base.OnDrawGizmos ();
		Vector3 position = transform.position;
		// Draws a red line along the generator's forward axis, straightFlyDistance long, showing
		// how far spawned zombies fly straight before steering.
		Vector3 destination = transform.rotation * new Vector3( 0f, 0f, straightFlyDistance);
		Debug.DrawLine (position, destination + position, Color.red);
	}
}
