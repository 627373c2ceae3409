using UnityEngine;

// The scene's "BulletController" object that the weapons create once and look up; it holds no state.
public class BulletController : MonoBehaviour
{
}
