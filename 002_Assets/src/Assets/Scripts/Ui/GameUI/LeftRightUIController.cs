/*
 * Moves the combat buttons between the two sides of the screen for left- or right-hand aiming.
 * OnUpdateDate runs on Start and can be called again after the setting changes; it rewrites each
 * widget's x-position expression.
 */
using UnityEngine;

public class LeftRightUIController : MonoBehaviour {
	public UICalcExpression aimBtn;
	public UICalcExpression fireBtn;
	public UICalcExpression generadeBtn;
	public UICalcExpression itemAnchor;	
	public UICalcExpression generadeLabel;
	public UICalcExpression reloadBtn;
	public UICalcExpression switchBtn;
	
	// Use this for initialization
	void Start () {
		OnUpdateDate();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnUpdateDate(){
		// Left-hand mode uses fixed offsets from the left edge. Right-hand mode subtracts the same
		// offsets from the width w, for example aim 197 versus w-197. The switch button moves the
		// opposite way.
		if(GameSetting.GetInstance().playerConfiguration.isLeftHandAim){
			// left
			aimBtn.positionXExpression = "197";
			// Every expression assignment is followed by that widget's buildStack call, and a new
			// button added here needs the same pair.
			aimBtn.buildStack();
			
			fireBtn.positionXExpression = "66";
			fireBtn.buildStack();
			
			generadeBtn.positionXExpression = "157";
			generadeBtn.buildStack();
			
			generadeLabel.positionXExpression = "157";
			generadeLabel.buildStack();

			reloadBtn.positionXExpression = "74";
			reloadBtn.buildStack();

			switchBtn.positionXExpression = "w-46";
			switchBtn.buildStack();
		}else{
			
			aimBtn.positionXExpression = "w-197";
			aimBtn.buildStack();
			
			fireBtn.positionXExpression = "w-66";
			fireBtn.buildStack();
			
			generadeBtn.positionXExpression = "w-157";
			generadeBtn.buildStack();
			
			generadeLabel.positionXExpression = "w-157";
			generadeLabel.buildStack();

			reloadBtn.positionXExpression = "w-74";
			reloadBtn.buildStack();
			
			switchBtn.positionXExpression = "46";
			switchBtn.buildStack();
		}
	}
}
