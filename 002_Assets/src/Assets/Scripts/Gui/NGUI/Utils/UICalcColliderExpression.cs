/*
 * Drives a BoxCollider's center x and y and its size x and y from text expressions. Each non-empty
 * expression is parsed by CalcExpression.GetCalcStack into a stack. Every Update, in edit mode
 * too, the stacks are evaluated with CalcExpression.Calc, which resolves variable names through
 * GetValue. An empty expression leaves that collider value untouched.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class UICalcColliderExpression : MonoBehaviour {
	public string colliderXExpression;
	
	public string colliderYExpression;
	
	public string colliderWidthExpression;
	
	public string colliderHeightExpression;
	
	/// <summary>
	/// Checked in Update: when true, the stacks are rebuilt from the current expression strings and
	/// the flag is cleared, so edited expressions take effect.
	/// </summary>
	public bool generateStack;
	
	public Transform[] anchors;
	
	private System.Collections.ArrayList colliderXExpressionStack;
	
	private System.Collections.ArrayList colliderYExpressionStack;

	private System.Collections.ArrayList colliderWidthExpressionStack;

	private System.Collections.ArrayList colliderHeightExpressionStack;

	public UIRoot root;

	// Use this for initialization
	void Start () {
		// Start builds and applies the stacks itself, and setting generateStack makes the first
		// Update rebuild them once more.
		root = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();
		generateStack = true;
		
		buildStack();
		CalcValues();
	}
	
	// Update is called once per frame
	void Update () {
		if (generateStack) {
			buildStack();
			generateStack = false;
		}
		
		CalcValues();
	}

	/// <summary>
	/// A null or empty expression sets its stack to null, which CalcValues reads as leaving that
	/// value alone.
	/// </summary>
	private void buildStack() {
		if (colliderXExpression != null && colliderXExpression.Length > 0) {
			colliderXExpressionStack = CalcExpression.GetCalcStack(colliderXExpression);
		} else {
			colliderXExpressionStack = null;
		}
		
		if (colliderYExpression != null && colliderYExpression.Length > 0) {
			colliderYExpressionStack = CalcExpression.GetCalcStack(colliderYExpression);
		} else {
			colliderYExpressionStack = null;
		}

		if (colliderWidthExpression != null && colliderWidthExpression.Length > 0) {
			colliderWidthExpressionStack = CalcExpression.GetCalcStack(colliderWidthExpression);
		} else {
			colliderWidthExpressionStack = null;
		}

		if (colliderHeightExpression != null && colliderHeightExpression.Length > 0) {
			colliderHeightExpressionStack = CalcExpression.GetCalcStack(colliderHeightExpression);
		} else {
			colliderHeightExpressionStack = null;
		}
	}

	/// <summary>
	/// Each value reads the collider's center or size, replaces one component and writes the vector
	/// back. Vector3 is a struct, so changing the property's result directly would not reach the
	/// collider.
	/// </summary>
	private void CalcValues() {
		if (colliderXExpressionStack != null) {
			float x = CalcExpression.Calc(colliderXExpressionStack, GetValue);
			
			Vector3 center = this.GetComponent<BoxCollider>().center;
			center.x = x;
			
			this.GetComponent<BoxCollider>().center = center;
		}
		
		if (colliderYExpressionStack != null) {
			float y = CalcExpression.Calc(colliderYExpressionStack, GetValue);
			
			Vector3 center = this.GetComponent<BoxCollider>().center;
			center.y = y;
			
			this.GetComponent<BoxCollider>().center = center;
		}
		
		if (colliderWidthExpressionStack != null) {
			float width = CalcExpression.Calc(colliderWidthExpressionStack, GetValue);

			Vector3 size = this.GetComponent<BoxCollider>().size;
			size.x = width;

			this.GetComponent<BoxCollider>().size = size;
		}

		if (colliderHeightExpressionStack != null) {
			float height = CalcExpression.Calc(colliderHeightExpressionStack, GetValue);
			
			Vector3 size = this.GetComponent<BoxCollider>().size;
			size.y = height;
			
			this.GetComponent<BoxCollider>().size = size;
		}
	}

	/// <summary>
	/// Variable lookup for the expressions. "w" is the root's fixed width, "px" this object's fixed
	/// x position, "pw" its local x scale, and "ax"/"aw" the same two values for anchors[0]. A name
	/// that matches nothing, including "ax" with no anchors, is logged as an error and yields 0.
	/// </summary>
	public float GetValue(string name) {
		if (name == "w") {
			return root.GetFixedWidth();
		} else if (name == "px") {
			return root.GetFixedPosition(transform.position).x;
		} else if (name == "pw") {
			return transform.localScale.x;
		} else if (name == "ax" && anchors.Length > 0) {
			return root.GetFixedPosition(anchors[0].position).x;
		} else if (name == "aw" && anchors.Length > 0) {
			return anchors[0].localScale.x;
		} else if (name.Length > 2 && name[0] == 'a' && char.IsNumber(name[1])) {
			// Names shaped a<index><x|w> select anchors[index]. For "a2x" the first and last
			// characters are stripped, 2 is parsed, and that anchor's fixed x is returned. An
			// index past the end is logged and falls through to the error.
			int index = int.Parse(name.Substring(1, name.Length - 2));
			if (index < anchors.Length) {
				if (name[name.Length-1] == 'x') {
					return root.GetFixedPosition(anchors[index].position).x;
				} else if (name[name.Length-1] == 'w') {
					return anchors[index].localScale.x;
				}
			} else {
				Debug.Log("Out of bound:" + index);
			}
		}
		
		Debug.LogError("Cannnot find mapping:" + name);
		return 0;
	}
}
