/*
 * Alerts a group of characters held as this object's children the first time any bullet is fired.
 * Civilian groups run away, and other groups are switched to an alerted state by their AI.
 */
using UnityEngine;

public class ShootChecker : MonoBehaviour
{
    public bool isCivilian;
    /// <summary>
    /// Cleared after the first alert, so each group reacts once per scene.
    /// </summary>
    bool checker;

    void Start()
    {
        checker = true;
    }

    void Update()
    {
        if(GameConstantLocal.bulletFired && checker)
        {
            checker = false;
            Alert();
        }
    }

    public void Alert()
    {
        if(isCivilian)
        {
            for(int i = 0; i < transform.childCount; i++)
            {
                // Dead children are skipped; every child must carry a CivilianAI here, or a
                // CharacterDamage and an AI in the other branch.
                if(!transform.GetChild(i).GetComponent<CivilianAI>().isDead)
                {
                    transform.GetChild(i).GetComponent<CivilianAI>().Run();
                }
            }
        }
        
        else
        {
            for(int i = 0; i < transform.childCount; i++)
            {
                if(!transform.GetChild(i).GetComponent<CharacterDamage>().isDead)
                {
                    transform.GetChild(i).GetComponent<AI>().Alert();
                }
            }
        }
    }
}
