using UnityEngine;

// Runs the transports' coroutines; sits beside FTGameAdLoader.
public class FTTransportManager : SingletonMonoBehaviour<FTTransportManager>
{
}
