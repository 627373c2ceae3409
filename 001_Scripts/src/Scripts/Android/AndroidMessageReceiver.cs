using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("BannerAd/AndroidMessageReceiver")]
public class AndroidMessageReceiver : MonoBehaviour
{
    //Android Message receiver is unity android message receiver's name,don't change.
    void Awake()
    {
        gameObject.name = "AndroidMessageReceiver";
    }

    /// <summary>
    /// msg is used as a method name and sent to all components on this GameObject.
    /// </summary>
    void AndroidMsgReceiver(string msg)
    {
        SendMessage(msg);
    }
}
