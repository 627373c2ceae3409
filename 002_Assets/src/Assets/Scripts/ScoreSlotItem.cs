using UnityEngine;

/// <summary>
/// Holds one score slot's sprite and label, set in the inspector.
/// </summary>
public class ScoreSlotItem : MonoBehaviour
{
	public UISprite sprite;
	public UILabel label;
	public ScoreSlotItem ()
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
