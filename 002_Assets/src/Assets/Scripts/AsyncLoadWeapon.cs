/*
 * Attaches a weapon model under this object the first time it is enabled, loading the prefab from
 * Resources at "weapon/" plus this object's name. Renderers using the "Mobile/Diffuse" shader get
 * a new blink material that keeps their main texture. Those materials are handed to the sibling
 * WeaponUIBlink component.
 */
using UnityEngine;
using System.Collections.Generic;
public class AsyncLoadWeapon : MonoBehaviour {
    private GameObject weaponModel;

    void Start()
    {
    }

	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        // The null check makes the load run only once; later enables reuse the same model.
        if (weaponModel == null)
        {
            weaponModel = Instantiate(Resources.Load("weapon/" + gameObject.name)) as GameObject;
            weaponModel.transform.parent = gameObject.transform;
            weaponModel.transform.localPosition = new Vector3(0, 0, 0);
            weaponModel.transform.localScale = new Vector3(1, 1, 1);
            Renderer[] renderers = weaponModel.GetComponentsInChildren<Renderer>();
            List<Material> blinkMaterials = new List<Material>();
            foreach (Renderer r in renderers)
            {
                if(r.material.shader.name=="Mobile/Diffuse"){
                    print("r.name:" + r.gameObject.name);
                    Material m = new Material(Shader.Find("Custom/WeaponBlinkSurface"));
                    m.SetTexture("_MainTex", r.material.GetTexture("_MainTex"));
                    r.material = m; 
                    blinkMaterials.Add(m);
                }
               
            }
            GetComponent<WeaponUIBlink>().mats = blinkMaterials.ToArray();
        }
    }
}
