/*
 * Draws a progress bar as a unit quad with a material made from the Custom/ shader named
 * shaderName. Each frame it feeds the material the rate, the next-level rate, the screen factor,
 * the x scale and a value that ping-pongs between 0 and 1. aimTo moves rate linearly toward a
 * target over a given time, and when that time ends rate and nextLevelRate snap to their targets.
 * It also runs in edit mode, and setting initForce rebuilds the mesh and material on the next
 * Update.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WeaponUIProgress : MonoBehaviour
{

	public Texture2D progressBarTexture;
	
	public Material mat;
	
	public MeshFilter meshFilter;

	public float rate =0.5f;
	
	public float nextLevelRate = 0.6f;
	
	public float screenRate = 1;
	
	public string shaderName = "WeaponUIProgress";
	
	public bool initForce=false;
	// Use this for initialization
	void Start ()
	{
		initalRenderer();
	}
	
	/// <summary>
	/// Each call builds a new mesh and material and assigns them as shared, replacing whatever the
	/// renderer held before.
	/// </summary>
	void initalRenderer(){
		meshFilter = gameObject.GetComponent<MeshFilter>();

		Mesh mesh = new Mesh();
		
		Vector3[] vertices = new Vector3[4];
		
		vertices[0] = new Vector3(0.5f, 0.5f);
        vertices[1] = new Vector3(0.5f, -0.5f);
        vertices[2] = new Vector3(-0.5f, -0.5f);
        vertices[3] = new Vector3(-0.5f, 0.5f);
		
		Vector2[] uv = new Vector2[4];
		
		uv[0] = new Vector2(1, 1);
        uv[1] = new Vector2(1, 0);
        uv[2] = new Vector2(0, 0);
        uv[3] = new Vector2(0, 1);
		
		// Triangles 1-2-0 and 0-2-3 cover the square with corners at ±0.5, and the UVs span the
		// whole texture.
		int[] tris = new int[6] { 
            1, 2, 0, 0, 2, 3
        };
        
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = tris;
		
		meshFilter.sharedMesh = mesh;
		
		Material mat = new Material(Shader.Find("Custom/" + shaderName));

		mat.SetTexture ("_MainTex", progressBarTexture);
		
		GetComponent<MeshRenderer>().sharedMaterial = mat;

		// mat is read back from the renderer, so later SetFloat calls reach the material that was
		// just assigned.
		this.mat = GetComponent<MeshRenderer>().sharedMaterial;
		
	}
	
	// Update is called once per frame
	void Update ()
	{	
		
		if(initForce){
			initalRenderer();
			initForce = false;
		}
		
		if(mat!=null){
			
			// While animating, rate changes by speed per second. nextLevelRate is not
			// interpolated; it jumps only at the end. A startTime of 0 means no animation is
			// running, so the snap happens once.
			if(Time.time < startTime+duration){
				rate += speed * Time.deltaTime;
			}else if(startTime>0){
				rate = targetRate;
				nextLevelRate = targetNextLevelRate;
				startTime = 0;
			}
			
			mat.SetFloat("_Offset" ,rate);
			mat.SetFloat("_NextLevel" ,nextLevelRate);
			mat.SetFloat("_ScreenHeight" ,screenRate);
			mat.SetFloat("_Width" ,transform.localScale.x);
			
			// This is time modulo 2, folded so it rises from 0 to 1 and falls back. At 2.5 s it is
			// 0.5; at 3.5 s, 1.5 folds to 0.5.
			float count = Time.time - (int)(Time.time/2) * 2 ;
			
			if(count > 1)
				count = 2-count;
			
			mat.SetFloat("_DeltaT" ,count);
		}
	}
	
	float speed = 0;
	
	float targetRate = 0;
	
	float targetNextLevelRate = 0;
	
	float duration =0;
	
	float startTime = 0;
	
	public void aimTo(float rate,float nextLevelRate,float time){
		targetRate = rate;
		targetNextLevelRate = nextLevelRate;
		// speed is the change per second needed to reach the target. Example: 0.2 to 0.8 over 2 s
		// gives 0.3 per second.
		speed = (targetRate - this.rate)/time;
		startTime = Time.time;
		duration = time;
		Debug.Log("AimTo:"+rate+" speed:"+nextLevelRate);
	}
	
	/// <summary>
	/// Only the stored targets are cleared. An animation already running keeps its speed and, when
	/// it ends, snaps rate and nextLevelRate to 0.
	/// </summary>
	public void clearAim(){
		targetRate =0;
		targetNextLevelRate = 0;
	}
	
}
