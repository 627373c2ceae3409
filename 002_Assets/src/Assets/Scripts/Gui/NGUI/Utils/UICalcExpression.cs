/*
 * Positions and scales this transform from text expressions. positionXExpression sets x in the
 * root's fixed coordinate space, and widthExpression and heightExpression set the local x and y
 * scale. Expressions are parsed into stacks and evaluated each Update, in edit mode too, through
 * CalcExpression with GetValue resolving variables. When a variable reads an anchor whose own
 * UICalcExpression has not built its stacks, CalcObject builds and applies them first, so that
 * anchor is laid out before it is measured.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class UICalcExpression : MonoBehaviour {

	public string positionXExpression;

	public string widthExpression;

	public string heightExpression;

	public bool generateStack;

	public Transform[] anchors;

	private System.Collections.ArrayList positionExpressionStack;

	private System.Collections.ArrayList widthExpressionStack;

	private System.Collections.ArrayList heightExpressionStack;

	public UIRoot root;
	
	/// <summary>
	/// Set by buildStack. CalcObject on another component reads it to decide whether this one still
	/// needs its stacks built and values applied.
	/// </summary>
	[HideInInspector]
	public bool hasInitedStack = false;

	// Use this for initialization
	void Start () {
		root = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();
		generateStack = true;
		
		positionExpressionStack = null;
		widthExpressionStack = null;
		heightExpressionStack = null;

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

	public void buildStack() {
		if (positionXExpression != null && positionXExpression.Length > 0) {
			positionExpressionStack = CalcExpression.GetCalcStack(positionXExpression);
		} else {
			positionExpressionStack = null;
		}

		if (widthExpression != null && widthExpression.Length > 0) {
			widthExpressionStack = CalcExpression.GetCalcStack(widthExpression);
		} else {
			widthExpressionStack = null;
		}

		if (heightExpression != null && heightExpression.Length > 0) {
			heightExpressionStack = CalcExpression.GetCalcStack(heightExpression);
		} else {
			heightExpressionStack = null;
		}
		
		hasInitedStack = true;
	}

	public void CalcValues() {
		// CalcObject can call this before this component's Start has run, so root is looked up on
		// demand.
		if (root == null) root = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();
		if (positionExpressionStack != null) {
			float x = CalcExpression.Calc(positionExpressionStack, GetValue);

			// The result is an x in fixed root space. The current position is converted to that
			// space, its x replaced and converted back, and then the world y and z are restored so
			// only x moves.
			Vector3 fixedPosition = root.GetFixedPosition(transform.position);
			fixedPosition.x = x;
			Vector3 position = root.GetOriginalPosition(fixedPosition);
			position.y = transform.position.y;
			position.z = transform.position.z;
			transform.position = position;
		}

		if (widthExpressionStack != null) {
			float width = CalcExpression.Calc(widthExpressionStack, GetValue);

			Vector3 scale = transform.localScale;
			scale.x = width;
			transform.localScale = scale;
		}

		if (heightExpressionStack != null) {
			float height = CalcExpression.Calc(heightExpressionStack, GetValue);
			
			Vector3 scale = transform.localScale;
			scale.y = height;
			transform.localScale = scale;
		}
	}

	/// <summary>
	/// Same variable names as the collider version. Reading an anchor value first runs CalcObject
	/// on that anchor; unknown names log an error and yield 0.
	/// </summary>
	public float GetValue(string name) {
		if (root == null) {
			root = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();
		}
		if (name == "w") {
			return root.GetFixedWidth();
		} else if (name == "px") {
			return root.GetFixedPosition(transform.position).x;
		} else if (name == "pw") {
			return transform.localScale.x;
		} else if (name == "ax" && anchors.Length > 0) {
			CalcObject(anchors[0].gameObject);
			return root.GetFixedPosition(anchors[0].position).x;
		} else if (name == "aw" && anchors.Length > 0) {
			CalcObject(anchors[0].gameObject);
			return anchors[0].localScale.x;
		} else if (name.Length > 2 && name[0] == 'a' && char.IsNumber(name[1])) {
			// For "a3w" the middle characters give index 3 and the trailing 'w' selects that
			// anchor's local x scale.
			int index = int.Parse(name.Substring(1, name.Length - 2));
			if (index < anchors.Length) {
				if (name[name.Length-1] == 'x') {
					CalcObject(anchors[index].gameObject);
					return root.GetFixedPosition(anchors[index].position).x;
				} else if (name[name.Length-1] == 'w') {
					CalcObject(anchors[index].gameObject);
					return anchors[index].localScale.x;
				}
			} else {
				Debug.Log("Out of bound:" + index);
			}
		}

		Debug.LogError("Cannnot find mapping:" + name);
		return 0;
	}
	
	/// <summary>
	/// Acts only when the anchor's stacks are not built yet. Otherwise nothing runs, and the anchor
	/// keeps the values from its own last CalcValues.
	/// </summary>
	private static void CalcObject(GameObject g) {
		UICalcExpression calcExpression = g.GetComponent<UICalcExpression>();
		if (calcExpression != null) {
			if (!calcExpression.hasInitedStack) {
				calcExpression.buildStack();
				calcExpression.CalcValues();
			}
			
		}
	}
}
