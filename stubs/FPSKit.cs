// Stand-in for the FPS kit that the game was built on: the player, weapon, damage and NPC
// components with only the fields and calls that the game's scripts use. The kit's shooting,
// damage and NPC logic are not rebuilt; the example host sets these fields in their place.
using UnityEngine;

/// <summary>
/// The player's health. GamePlay fails the mission at 0 and shows it on the health bar.
/// </summary>
public class FPSPlayer : MonoBehaviour
{
    public float hitPoints;
}

/// <summary>
/// The rifle's ammo and handling, filled by GamePlay for each level and gun.
/// </summary>
public class WeaponBehavior : MonoBehaviour
{
    public int ammo, bulletsLeft, bulletsPerClip, bulletsReloaded, maxAmmo;
    public float fireRate, zoomFOV;
}

/// <summary>
/// An NPC's health state; ShootChecker skips dead ones.
/// </summary>
public class CharacterDamage : MonoBehaviour
{
    public bool isDead;
}

/// <summary>
/// An enemy's behaviour. Alert only reports that the enemy now knows of the player.
/// </summary>
public class AI : MonoBehaviour
{
    public void Alert()
    {
        Debug.Log(name + " is alerted");
    }
}
