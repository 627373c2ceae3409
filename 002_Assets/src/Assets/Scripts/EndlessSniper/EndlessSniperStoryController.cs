using UnityEngine;

public class EndlessSniperStoryController : MonoBehaviour
{
    public GameObject storyObject;
    // Use this for initialization
    void Start()
    {
        // When the flag is false, storyObject keeps the state it has in the scene.
        if(GameSetting.GetInstance().playerConfiguration.isNotNewToScopeMode)
        {
            storyObject.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
