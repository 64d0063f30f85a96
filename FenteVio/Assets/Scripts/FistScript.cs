/*
 * Turns trigger contacts of a fist collider into a HitBody event that carries the HurtLogic enemy
 * behind the touched body.
 */
using System;
using HurtLogic;
using UnityEngine;

public class FistScript : MonoBehaviour
{
    public event Action<Enemy> HitBody;
    private PlayerScript Player;

    private void OnTriggerEnter(Collider collision)
    {      
        // Only colliders tagged "Body" count. The enemy script is looked up on the collider's
        // parent, trying brute, then boss, then panda.
        if (collision.transform.tag == "Body")
        {
            var brute = collision.transform.parent.GetComponent<BruteScript>();
            var boss = collision.transform.parent.GetComponent<BossScript>();
            var panda = collision.transform.parent.GetComponent<PandaScript>();
            Enemy enemy= null;
            if (brute != null)
            {
                enemy = brute.Enemy;
            }
            else if (boss != null)
            {
                enemy = boss.Enemy;
            }
            else if (panda != null)
            {                
                enemy = panda.Enemy;
            }
            
            // If none of the three scripts is found, the event is still raised, with a null enemy.
            if (HitBody != null)
            {
                HitBody(enemy);
            }
        }
    }
}
