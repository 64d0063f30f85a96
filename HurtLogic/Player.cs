/*
 * Defines the player character, which can carry an enemy in each hand and hit other enemies.
 */
using HurtLogic.EnemyComponents;
using System;

namespace HurtLogic
{
    public class Player : Character
    {
        public Enemy LeftHandEnemy;
        public Enemy RightHandEnemy;

        public PointF LeftHandEnemyOffset;
        public PointF RightHandEnemyOffset;

        public override void Update()
        {
            // Held enemies are placed after the player's own move, so they follow this frame's
            // position. Adding (Radius, Radius) undoes the shift inside the hand-point methods.
            base.Update();

            if (LeftHandEnemy != null)
            {
                LeftHandEnemy.Position = Position + GetLeftHandPoint() + new PointF(Radius, Radius);
                LeftHandEnemy.SetRotation(_Rotation - (float)Math.PI / 2);
            }

            if (RightHandEnemy != null)
            {
                RightHandEnemy.Position = Position + GetRightHandPoint() + new PointF(Radius, Radius);
                RightHandEnemy.SetRotation(_Rotation - (float)Math.PI / 2);
            }
        }


        public void HitLeft(Enemy enemy)
        {
            // A hit does damage only if the enemy is not in FollowCharacterState and this hand is
            // empty.
            if(!(enemy.StateMachine.CurrentState is FollowCharacterState || LeftHandEnemy != null))
            {
                enemy.TakeDamage();
            }
        }

        public void HitRight(Enemy enemy)
        {
            if (!(enemy.StateMachine.CurrentState is FollowCharacterState || RightHandEnemy != null))
            {
                enemy.TakeDamage();
            }
        }

        public override void TakeDamage()
        {
            base.TakeDamage();
        }
    }
}
