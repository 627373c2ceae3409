/*
 * activeGun enables the guns entry whose object name equals weaponName and disables the rest, so
 * an unknown name leaves every gun hidden.
 */
using UnityEngine;

public class EndlessSniperScopeViewController : MonoBehaviour
{
    public GameObject[] guns;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void activeGun(string weaponName)
    {
        foreach (GameObject gun in guns)
        {
            if(gun.name == weaponName)
            {
                gun.SetActive(true);
            }
            else
            {
                gun.SetActive(false);
            }
        }
    }
}
