/*
 * Empty MonoBehaviour base for objects in the state machine framework.
 */
using UnityEngine;

public class FSMBaseObject : MonoBehaviour {

}
