using UnityEngine;

public class ScoreRank : MonoBehaviour
{

	/// <summary>
	/// Unity may call constructors while loading, so this stays empty.
	/// </summary>
	public ScoreRank ()
	{
		
	}
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
