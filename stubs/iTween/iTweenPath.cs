// Plug-in stand-in: iTween's iTweenPath, a named path of nodes set in the inspector, found by its name while enabled.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();
	static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

	void OnEnable()
	{
		paths[pathName] = this;
	}

	void OnDisable()
	{
		if (paths.ContainsKey(pathName) && paths[pathName] == this) paths.Remove(pathName);
	}

	// The nodes of the enabled path of that name; null if there is none.
	public static Vector3[] GetPath(string name)
	{
		iTweenPath path;
		if (paths.TryGetValue(name, out path)) return path.nodes.ToArray();
		Debug.Log("iTweenPath: no enabled path named " + name);
		return null;
	}
}
