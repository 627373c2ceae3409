// The game's own spent shell of its FPS kit: the component on the shell prefab that the weapon preview throws
// (WeaponUIWeaponController turns it off and destroys the shell itself).
using UnityEngine;

public class ShellEjection : MonoBehaviour
{
}
