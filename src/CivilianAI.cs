using UnityEngine;

/// <summary>
/// A civilian of a level. ShootChecker calls Run on the first shot; from then on the civilian flees
/// along its forward direction each frame until it is dead.
/// </summary>
public class CivilianAI : MonoBehaviour
{
    public bool isDead;
    public float runSpeed = 5f;
    bool running;

    public void Run()
    {
        Debug.Log(name + " runs");
        running = true;
    }

    void Update()
    {
        if (running && !isDead)
        {
            transform.position += transform.forward * runSpeed * Time.deltaTime;
        }
    }
}
