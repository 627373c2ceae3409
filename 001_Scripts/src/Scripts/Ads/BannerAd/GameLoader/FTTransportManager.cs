/*
 * Empty component whose instance property finds one placed in the scene.
 */
using UnityEngine;

public class FTTransportManager : SingletonMonoBehaviour<FTTransportManager>
{
}
