// Plug-in stand-in: iTween's iTweenPath, a named path of nodes set in the inspector, registered by name while enabled.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3> () { Vector3.zero, Vector3.zero };
	public static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath> ();

	void OnEnable ()
	{
		if (!paths.ContainsKey (pathName.ToLower ()))
			paths.Add (pathName.ToLower (), this);
	}

	void OnDisable ()
	{
		paths.Remove (pathName.ToLower ());
	}

	public static Vector3[] GetPath (string requestedName)
	{
		requestedName = requestedName.ToLower ();
		if (paths.ContainsKey (requestedName))
			return paths [requestedName].nodes.ToArray ();
		Debug.Log ("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
		return null;
	}
}
