/*
 * Defines a game enemy built on Character, driven by an EnemyStateMachine and a type that switches
 * on special rules. Update runs the current state, which may call Move or set _WantedRotation,
 * before the shared movement step. Update does nothing once the enemy is Disabled or Dead.
 */
using HurtLogic.EnemyComponents;
using System;

namespace HurtLogic
{
    public class Enemy : Character
    {
        public EnemyType Type;

        public EnemyStateMachine StateMachine;

        public bool Disabled;

        public static Random Random = new Random();

        public event Action<Character> ReactBadToViolence;

        public WorldView World;

        public bool Dead = false;

        public Enemy()
        {
            StateMachine = new EnemyStateMachine(this);

            Disabled = false;
        }

        /// <summary>
        /// Damage interrupts whatever the enemy was doing and puts it into TakeDamageState. A Panda
        /// dies on its first hit.
        /// </summary>
        public override void TakeDamage()
        {
            if (Type == EnemyType.Panda) Dead = true;

            StateMachine.InterruptCurrentState();
            StateMachine.EnterState(new TakeDamageState());

            base.TakeDamage();
        }


        public static bool IsSeeingPlayer(Enemy enemy, WorldView world)
        {
            PointF diffrence = enemy.Position - world.Player.Position;
            float diffLength = diffrence.Length();

            if (diffLength > enemy.SightRadius) return false;

            diffrence.Normalize();

            float angle = Character.CorrectAngle((float)Math.Atan2(diffrence.Y, diffrence.X));
            float angleMin = Character.CorrectAngle(enemy.GetSightRotationMin() + (float)Math.PI);
            float angleMax = Character.CorrectAngle(enemy.GetSightRotationMax() + (float)Math.PI);

            // The limits are shifted by π because diffrence points from the player to the enemy.
            // When wrapping puts angleMin above angleMax, the cone crosses zero and either bound
            // is enough. For example, rotation π with a π/2 cone gives 7π/4 and π/4.
            if (angleMin < angleMax ? angle > angleMin && angle < angleMax : angle > angleMin || angle < angleMax)
            {
                bool foundWall = Collision.FindLineIntersection(enemy.Position, world.Player.Position, world.LevelGeometry) != PointF.Empty;

                if (!foundWall)
                    return true;
                else
                    return false;

            }

            return false;
        }

        /// <summary>
        /// This Update is declared with new rather than override, so a call through a Character
        /// reference runs only Character.Update.
        /// </summary>
        internal new void Update()
        {
            if (Disabled || Dead) return;


            StateMachine.Update();


            base.Update();
        }

        internal void ReactToViolence(Character hurtCharacter)
        {
            if (ReactBadToViolence != null) ReactBadToViolence(hurtCharacter);
        }
    }
}
