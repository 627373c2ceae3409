/*
 * Spawns a wave of zombies as an SZEvent. OnEventStart loads each name in zombieList from
 * Resources under Zombies/ and starts two coroutines. GenerateZombies instantiates num zombies
 * under this transform, one every deltaTime seconds. checkZombieAlive polls once a second until
 * isKillAll holds, then marks the event done and raises OnEventDone.
 */
using UnityEngine;
using System.Collections;

public class EndlessSniperZombieGenerator : SZEvent {

	public int num;
	public Vector3 randomPositionRange;
	public bool randomDirection;
	
	private bool isStarted;
	private bool isGeneratorAll;

	public string[] zombieList;
	
	private GameObject[] zombieObjects;
	public EndlessZombieProfile endlessZombieProfile;



	public float deltaTime = 1;
	// Use this for initialization
	protected void Start () {
		// Counts as done until OnEventStart begins a wave.
		isDone = true;
		
	}
	
	protected IEnumerator GenerateZombies() {
		Debug.Log ("GenerateZombies");
		// num must not exceed zombieList.Length, since both zombieObjects and zombieList are
		// indexed by i.
		for (int i = 0; i < num; i++) {

			
			Quaternion direcaoZumbi;
			if (!randomDirection) {
				direcaoZumbi = this.transform.rotation;
			} else {
				// Only the yaw of the random rotation is kept, so zombies stay upright.
				direcaoZumbi = Random.rotation;
				direcaoZumbi.eulerAngles = new Vector3 (0, direcaoZumbi.eulerAngles.y, 0);	
			}
			
			// Offsets run from 0 up to randomPositionRange on each axis, so spawns spread only in
			// the positive directions.
			Vector3 position = new Vector3 (this.transform.position.x + Random.Range (0, randomPositionRange.x), 
			                                this.transform.position.y + Random.Range (0, randomPositionRange.y), 
			                                this.transform.position.z + Random.Range (0, randomPositionRange.z));

			
			GameObject zombieObject = zombieObjects[i];
			
			Debug.Log ("zombieList:"+zombieList[i]);
			
			Transform zombie =  Instantiate (zombieObject.transform, position, direcaoZumbi) as Transform;
			
			Debug.Log ("Zombie:"+zombieObject.name);
			
			zombie.gameObject.name = zombieObject.name;

			// Each zombie gets the shared profile, an attack range of 6 and half its prefab speed;
			// parenting it here is what lets aliveZombie count it.
			zombie.GetComponent<FSMZombieAI>().endlessZombieProfile = this.endlessZombieProfile;
			zombie.parent = this.transform;
			
			zombie.GetComponent<FSMZombieAI>().attackRange = 6;	

			zombie.GetComponent<FSMZombieAI>().speed /= 2;


			zombie.gameObject.SetActive(true);
			
			yield return new WaitForSeconds (deltaTime);
		}
		
		isGeneratorAll = true;
	}
	
	
	protected override void OnEventStart()
	{
		base.OnEventStart();
		isStarted = true;
		isDone = false;
		isGeneratorAll = false;
		zombieObjects=new GameObject[zombieList.Length];
		for (int i=0;i<zombieList.Length;i++)
		{
			zombieObjects[i] = Resources.Load("Zombies/"+zombieList[i], typeof(GameObject)) as GameObject;
		}

		StartCoroutine("GenerateZombies");
		StartCoroutine("checkZombieAlive");
	}
	
	protected override void OnEventEnd()
	{
		base.OnEventEnd();
		Debug.Log ("Zombie_Generator OnEventEnd");
	}
	
	
	/// <summary>
	/// Counts children whose FSMZombieAI reports isLive; every child is expected to carry that
	/// component.
	/// </summary>
	public int aliveZombie(){
		int alive = 0;
		int childCount = this.transform.childCount;
		for (int i = 0; i < childCount; i++) {
			Transform child = this.transform.GetChild (i);
			FSMZombieAI zombieAI = child.gameObject.GetComponent<FSMZombieAI> ();
			if (zombieAI.isLive) {
				alive++;
			}
		}	
		
		return alive;
	}
	
	
	
	/// <summary>
	/// Requires the wave to have started and spawned in full, so a lull between spawns does not
	/// count as cleared.
	/// </summary>
	public bool isKillAll(){
		if (aliveZombie () <= 0 && isStarted && isGeneratorAll) {
			return true;
		}
		
		return false;
	}
	
	IEnumerator checkZombieAlive(){
		
		
		while (!isKillAll()) {
			yield return new WaitForSeconds (1);
		}
		
		
		
		isDone = true;
		
		if (OnEventDone != null) {
			OnEventDone (this);	
		}

		
		yield return null;
	}
	
}
