/*
 * Defines enemy behaviour states and the machine that runs them. A state gets Enter once, Update
 * every frame, and Exit when InterruptCurrentState clears it. A state ends itself by interrupting,
 * and the next machine Update picks a follow-up from the state just left. Timed states compare
 * against WorldView.GameTime, and hit timers count down WorldView.DeltaTime.
 */
using System;

namespace HurtLogic.EnemyComponents
{
    public abstract class State
    {  
        public abstract void Enter(Enemy enemy);

        public abstract void Exit(Enemy enemy);

        public abstract void Update(Enemy enemy);
    }


    /// <summary>
    /// Every hook is empty and nothing here ends the state, so a boss stays still.
    /// </summary>
    public class Boss_SitOnThroneState : State
    {
        public override void Enter(Enemy enemy)
        {
          
        }

        public override void Update(Enemy enemy)
        {
     

        }

        public override void Exit(Enemy enemy)
        {
     
        }
    }

    /// <summary>
    /// Keeps the enemy idle until one GameTime unit after entry, then ends itself.
    /// </summary>
    public class TakeDamageState : State
    {
        double DamageTime;
        public override void Enter(Enemy enemy)
        {
            DamageTime = WorldView.GameTime + 1;
        }

        public override void Update(Enemy enemy)
        {
            if (DamageTime > WorldView.GameTime) return;

            enemy.StateMachine.InterruptCurrentState();
        }

        public override void Exit(Enemy enemy)
        {
         
        }
    }

    public class HelpPlayerKillEverythingState : State
    {
        public Enemy ChosenTarget;

        /// <summary>
        /// If no enemy is currently following someone, the state switches straight to
        /// StrollingState.
        /// </summary>
        public override void Enter(Enemy enemy)
        {
            if (!ChoseTarget(enemy))
            {
                enemy.StateMachine.InterruptCurrentState();
                enemy.StateMachine.EnterState(new StrollingState());
            }
        }

        /// <summary>
        /// Stores in ChosenTarget the first enemy in World.Enemies that is in FollowCharacterState.
        /// </summary>
        bool ChoseTarget(Enemy enemy)
        {
            foreach (Enemy helpEnemy in enemy.World.Enemies)
            {
                if (helpEnemy.StateMachine.CurrentState != null && helpEnemy.StateMachine.CurrentState is FollowCharacterState)
                {
                    ChosenTarget = helpEnemy;
                    return true;
                }
            }

            return false;
        }

        double HitCounter = 1;

        public override void Update(Enemy enemy)
        {
            PointF direction = ChosenTarget.Position - enemy.Position;

            // Within 10 units, a hit lands each time HitCounter, reduced by DeltaTime per frame,
            // reaches zero. At a DeltaTime of 0.25, the fourth frame in range hits.
            if (direction.Length() < 10)
            {
                HitCounter -= WorldView.DeltaTime;

                
                if (HitCounter <= 0)
                {
                    HitCounter = 1;
                    ChosenTarget.TakeDamage();

                    // Once the target is hurt or dead, the enemy retargets or falls back to
                    // strolling.
                    if(ChosenTarget.IsHurt() || ChosenTarget.Dead)
                    {
                        if(!ChoseTarget(enemy))
                        {
                            enemy.StateMachine.InterruptCurrentState();
                            enemy.StateMachine.EnterState(new StrollingState());
                        }
                        
                    }
                }

            }

            direction.Normalize();

            enemy.Move(direction);
            enemy.Direction = direction;

            enemy._WantedRotation = (float)Math.Atan2(enemy.Direction.Y, enemy.Direction.X);
        }

        public override void Exit(Enemy enemy)
        {
          
        }
    }

    /// <summary>
    /// Chases StateMachine.FollowCharacter, which must be set before this state runs. It hits on
    /// the same timer rule as HelpPlayerKillEverythingState.
    /// </summary>
    public class FollowCharacterState : State
    {
        public override void Enter(Enemy enemy)
        {
          
        }

        double HitCounter = 1;

        public override void Update(Enemy enemy)
        {
            PointF direction = enemy.StateMachine.FollowCharacter.Position - enemy.Position;

            if(direction.Length() < 10)
            {
                HitCounter -= WorldView.DeltaTime;

                if (HitCounter <= 0)
                {
                    HitCounter = 1;
                    enemy.StateMachine.FollowCharacter.TakeDamage();
                }

            }

            direction.Normalize();

            enemy.Move(direction);
            enemy.Direction = direction;

            enemy._WantedRotation = (float)Math.Atan2(enemy.Direction.Y, enemy.Direction.X);
        }

        public override void Exit(Enemy enemy)
        {
          
        }
    }

    public class ThinkingState : State
    {
        double ThinkingTime;
        public override void Enter(Enemy enemy)
        {
            // Waits a random 1.5 to 3 GameTime units before ending.
            ThinkingTime = WorldView.GameTime + ((Enemy.Random.NextDouble() * 1.5) + 1.5);
        }

        public override void Update(Enemy enemy)
        {
            if (ThinkingTime > WorldView.GameTime) return;

            enemy.StateMachine.InterruptCurrentState();
        }

        public override void Exit(Enemy enemy)
        {

        }
    }


    public class StrollingState : State
    {
        public double StrollTime;

        public override void Enter(Enemy enemy)
        {
            // The random integer components lie in -50..49 before normalizing. If both are zero,
            // Direction stays zero and the enemy stands still.
            enemy.Direction.X = Enemy.Random.Next(100) - 50;
            enemy.Direction.Y = Enemy.Random.Next(100) - 50;

            // Strolls for a random 2 to 6 GameTime units.
            StrollTime = WorldView.GameTime + ((Enemy.Random.NextDouble() * 4) + 2);

            enemy.Direction.Normalize();

            enemy._WantedRotation = (float)Math.Atan2(enemy.Direction.Y, enemy.Direction.X);
        }

        public override void Update(Enemy enemy)
        {
            if (StrollTime > WorldView.GameTime)
            {
                enemy.Move(enemy.Direction);
            }
            else
            {
                enemy.StateMachine.InterruptCurrentState();
            }
        }

        public override void Exit(Enemy enemy)
        {
            // Zeroing Direction makes the movement step zero despite any leftover Speed.
            enemy.Direction = PointF.Zero;
        }
    }

    public class EnemyStateMachine
    {
        State PreviousState;

        public State CurrentState;

        public Enemy Enemy;

        public Character FollowCharacter;

        public EnemyStateMachine(Enemy enemy)
        {
            this.Enemy = enemy;
        }

        public void Update()
        {
                if(CurrentState != null) CurrentState.Update(Enemy);
                else
                {
                    ChoseBestState();
                }
        }

        /// <summary>
        /// Remembers the state that ended so ChoseBestState can alternate. The slot stays empty
        /// until the next Update picks a new state.
        /// </summary>
        public void InterruptCurrentState()
        {
              if(CurrentState != null)
                {
                    CurrentState.Exit(Enemy);

                    PreviousState = CurrentState;
                    CurrentState = null;
                }
        }

        /// <summary>
        /// Bosses always sit on the throne. Other enemies alternate Strolling and Thinking, and any
        /// other previous state, including none or TakeDamageState, leads to Thinking.
        /// </summary>
        void ChoseBestState()
        {
            if (Enemy.Type == EnemyType.Boss)
            {
                CurrentState = new Boss_SitOnThroneState();
            }
            else if (PreviousState is StrollingState)
            {
                CurrentState = new ThinkingState();
            }
            else if (PreviousState is ThinkingState)
            {
                CurrentState = new StrollingState();
            }
            else
            {
                CurrentState = new ThinkingState();
            }

            CurrentState.Enter(Enemy);
        }

        /// <summary>
        /// Neither exits nor records the old state, so callers interrupt first, as Enemy.TakeDamage
        /// and the states above do.
        /// </summary>
        internal void EnterState(State state)
        {
            CurrentState = state;
            CurrentState.Enter(Enemy);
        }
    }
}
