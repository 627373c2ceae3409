using UnityEngine;
using System.Collections.Generic;
public class AsyncLoadWeapon : MonoBehaviour {
    private GameObject g;

    void Start()
    {
    }

	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        if (g == null)
        {
            g = Instantiate(Resources.Load("weapon/" + gameObject.name)) as GameObject;
            g.transform.parent = gameObject.transform;
            g.transform.localPosition = new Vector3(0, 0, 0);
            g.transform.localScale = new Vector3(1, 1, 1);
            Renderer[] rList = g.GetComponentsInChildren<Renderer>();
            List<Material> mList = new List<Material>();
            foreach (Renderer r in rList)
            {
                if(r.material.shader.name=="Mobile/Diffuse"){
                    print("r.name:" + r.gameObject.name);
                    Material m = new Material(Shader.Find("Custom/WeaponBlinkSurface"));
                    m.SetTexture("_MainTex", r.material.GetTexture("_MainTex"));
                    r.material = m; 
                    mList.Add(m);
                }
               
            }
            GetComponent<WeaponUIBlink>().mats = mList.ToArray();
        }
    }
}
