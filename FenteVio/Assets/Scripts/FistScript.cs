using System;
using HurtLogic;
using UnityEngine;

public class FistScript : MonoBehaviour
{
    public event Action<Enemy> HitBody;
    private PlayerScript Player;

    private void OnTriggerEnter(Collider collision)
    {      
        if (collision.transform.tag == "Body")
        {
            var enemyB = collision.transform.parent.GetComponent<BruteScript>();
            var enemyS = collision.transform.parent.GetComponent<BossScript>();
            var enemyP = collision.transform.parent.GetComponent<PandaScript>();
            Enemy enemy= null;
            if (enemyB != null)
            {
                enemy = enemyB.Enemy;
            }
            else if (enemyS != null)
            {
                enemy = enemyS.Enemy;
            }
            else if (enemyP != null)
            {                
                enemy = enemyP.Enemy;
            }
            
            if (HitBody != null)
            {
                HitBody(enemy);
            }
        }
    }
}
