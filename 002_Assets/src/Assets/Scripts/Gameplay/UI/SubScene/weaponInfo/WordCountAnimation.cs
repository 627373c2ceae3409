/*
 * Counts a UILabel from startNum to endNum over duration seconds once startAnimation is set. The
 * number is shown as a plain integer or as minutes and seconds, and audioSource plays while it
 * counts and stops when it finishes.
 */
using UnityEngine;

public class WordCountAnimation : MonoBehaviour
{
	
	public enum Type{
		Integer,
		MinSec,
	}
	
	UILabel label;
	
	public bool startAnimation;
	
	float startAnimationTime;
	
	/// <summary>
	/// Setting startNum also writes to the label, so it can be set only after Start has fetched the
	/// label.
	/// </summary>
	public int startNum {
		set{
			_startNum=value;
			label.text = _startNum.ToString();
		}
		get{
			return _startNum;
		}
	}
	
	public int _startNum;
	
	public int endNum;
	
	public float duration;
	
	public Type type;
	
	public AudioSource audioSource;
	
	public bool isFinished;

	// Use this for initialization
	void Start ()
	{
		label = GetComponent<UILabel>();
		label.text = startNum.ToString();
		isFinished = false;
	}
	
	// Update is called once per frame
	void Update ()
	{	
		// A startAnimationTime of 0 means not started. The start time and the sound are set on the
		// first frame after startAnimation turns true, and nothing runs when startNum equals
		// endNum.
		if(startAnimation && startAnimationTime<=0 && startNum!=endNum){
			if(GameSetting.GetInstance().playerConfiguration.isSoundOn==true && audioSource!=null)
							audioSource.Play();
			startAnimationTime = Time.time;
		}
		
		if(startAnimation && startNum != endNum){
			// The extra 0.1 s lets the clamped Lerp reach endNum before isFinished is set.
			if(startAnimationTime + duration + 0.1f  > Time.time){
				label.text = formatCount((int)Mathf.Lerp(startNum,endNum,(Time.time - startAnimationTime)/duration));
			}else{
				// isFinished makes Stop run only on the first finished frame.
				if(!isFinished && audioSource!=null){
					audioSource.Stop();
				}
				isFinished = true;
			}
		}
	}
	
	string formatCount(int count){
		if(type == Type.Integer){
			return count.ToString();
		}else if(type == Type.MinSec){
			// Examples: 125 gives 2:05, 45 gives 45, and 5 gives 05.
			int  min = count/60;
			
			int sec = count % 60;
			
			if(min > 0){
				return min.ToString()+":"+sec.ToString().PadLeft(2,'0');
			}else{
				return sec.ToString().PadLeft(2,'0');
			}
		}
		
		return string.Empty;
		
	}
}
