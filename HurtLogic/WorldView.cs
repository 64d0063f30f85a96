/*
 * Holds the game world and runs one frame of play. The constructor loads level geometry and spawn
 * points, then places the player and creates enemies, wiring each character's geometry query to
 * the shared LevelGeometry. Update places the camera, turns held keys into player movement and
 * hand grabs, and updates enemies, the player and the enemy handler. When an enemy takes damage,
 * the other non-boss enemies that see the player change state.
 */
using System;
using System.Collections.Generic;

namespace HurtLogic
{
    public class WorldView
    {
        /// <summary>
        /// Kept at the player's position minus (200, 300); ScreenPosition subtracts it.
        /// </summary>
        public PointF CameraPosition;

        public List<Enemy> Enemies;
        public Player Player;
        public LevelGeometry LevelGeometry;
        public List<EditorComponents.LevelSpawnPoint> SpawnPoints;

        public EnemyHandler EnemyHandler;

        /// <summary>
        /// Static, so every WorldView shares them; nothing in this class assigns them.
        /// </summary>
        public static double GameTime;
        public static double DeltaTime;

        public WorldView()
        {
            Enemies = new List<Enemy>();
            SpawnPoints = new List<EditorComponents.LevelSpawnPoint>();

            CameraPosition = PointF.Zero;

            Player = new Player();
            Player.GetLevelGeomery += Character_GetLevelGeomery;
            Player.DamangeLimit = 5;

            LevelGeometry = new LevelGeometry();

            EnemyHandler = new EnemyHandler(this);

            // Import fills both fields by reference, so it must run after they are created and
            // before SpawnCharacters reads the points. Characters still see a replaced
            // LevelGeometry, because their handler reads the field on each call.
            EditorComponents.LevelFile.Import(ref LevelGeometry, ref SpawnPoints);
            SpawnCharacters(SpawnPoints);
        }

        /// <summary>
        /// A Player point only moves the existing player, so the last such point wins; None points
        /// are skipped.
        /// </summary>
        private void SpawnCharacters(List<EditorComponents.LevelSpawnPoint> spawnPoints)
        {
            foreach (EditorComponents.LevelSpawnPoint point in spawnPoints)
            {
                switch (point.Type)
                {
                    case CharacterType.Panda:
                        Enemy panda = EnemyFactory.Panda(this);
                        panda.Position = point.Position;
                        panda.SetRotation(point.Rotation);
                        panda.GetLevelGeomery += Character_GetLevelGeomery;
                        panda.DamageTakenCallback += Enemy_DamageTakenCallback;
                        Enemies.Add(panda);
                        break;

                    case CharacterType.Brute:
                        Enemy brute = EnemyFactory.Brute(this);
                        brute.Position = point.Position;
                        brute.SetRotation(point.Rotation);
                        brute.GetLevelGeomery += Character_GetLevelGeomery;
                        brute.DamageTakenCallback += Enemy_DamageTakenCallback;
                        Enemies.Add(brute);
                        break;

                    case CharacterType.Boss:
                        Enemy boss = EnemyFactory.Boss(this);
                        boss.Position = point.Position;
                        // The boss ignores its spawn point's rotation and starts with this fixed
                        // value.
                        boss.SetRotation(17532.508f);
                        boss.GetLevelGeomery += Character_GetLevelGeomery;
                        boss.DamageTakenCallback += Enemy_DamageTakenCallback;
                        Enemies.Add(boss);
                        break;
                    
                    case CharacterType.Player:
                        Player.Position = point.Position;
                        break;
                }
            }
        }

        /// <summary>
        /// Each other non-boss enemy that EnemyHandler marks as seeing the player reacts to
        /// hurtCharacter and leaves its current state. A hurt enemy enters
        /// HelpPlayerKillEverythingState, and an unhurt one follows the player.
        /// </summary>
        private void Enemy_DamageTakenCallback(Character hurtCharacter)
        {
            foreach (Enemy enemy in Enemies)
            {
                if (enemy != hurtCharacter && EnemyHandler.EnemyInformations[enemy].SeeingPlayer && enemy.Type != EnemyType.Boss)
                {
                    if(enemy.IsHurt())
                    {
                        enemy.ReactToViolence(hurtCharacter);
                        enemy.StateMachine.InterruptCurrentState();
                        enemy.StateMachine.EnterState(new EnemyComponents.HelpPlayerKillEverythingState());
                    }
                    else
                    {
                        enemy.ReactToViolence(hurtCharacter);
                        enemy.StateMachine.InterruptCurrentState();
                        enemy.StateMachine.EnterState(new EnemyComponents.FollowCharacterState());
                        enemy.StateMachine.FollowCharacter = Player;
                    }
                }
            }
        }

        private LevelGeometry Character_GetLevelGeomery() => LevelGeometry;

        /// <summary>
        /// The camera is placed from the player's position before this frame's input and updates.
        /// HurtInput.LateUpdate runs last, after every PressedStarted and PressedEnded check of the
        /// frame.
        /// </summary>
        public void Update()
        {
            // Do the Camera magic.
            CameraPosition = Player.Position - new PointF(200f, 300f);

            UpdateInput();
            
            foreach (Enemy enemy in Enemies)
                enemy.Update();

            Player.Update();

            EnemyHandler.Update();
            HurtInput.LateUpdate();
        }

        /// <summary>
        /// W and S change Y by minus and plus one, D and A change X the same way, and opposite keys
        /// cancel. For example, W and A together give (1, -1) before Normalize.
        /// </summary>
        private void UpdateInput()
        {
            PointF dir = PointF.Zero;
            if (HurtInput.IsPressed(Key.W))
                dir.Y--;
            if (HurtInput.IsPressed(Key.D))
                dir.X--;
            if (HurtInput.IsPressed(Key.S))
                dir.Y++;
            if (HurtInput.IsPressed(Key.A))
                dir.X++;

            // Skipped when no keys or only opposing keys are held, so Normalize never gets a zero
            // vector.
            if (dir != PointF.Zero)
            {
                dir.Normalize();

                // The move direction is combined with this sine and cosine of the player's
                // rotation before Move.
                PointF viewAngle = new PointF((float)Math.Sin(Player.Rotation), (float)Math.Cos(Player.Rotation));

                Player.Move(dir * viewAngle);
            }

            // The search uses a circle of the player's radius around the left hand's world point.
            // It skips only the enemy already in this hand, so an enemy held in the right hand can
            // still be found.
            if (HurtInput.PressedStarted(Key.LeftMouseButton))
            {
                PointF handPos = Player.GetLeftHandPoint() + Player.Position;
                List<Enemy> killables = new List<Enemy>();
                foreach (Enemy enemy in Enemies)
                {
                    if (enemy != Player.LeftHandEnemy)
                        killables.Add(enemy);
                }

                Enemy killableEnemy = Collision.FindEnemyInCircle(handPos, Player.Radius, killables);

                // An enemy in FollowCharacterState cannot be grabbed. A grabbed enemy is disabled,
                // and its offset from the player is stored.
                if(killableEnemy != null && !(killableEnemy.StateMachine.CurrentState is EnemyComponents.FollowCharacterState))
                {
                    killableEnemy.Disabled = true;
                    Player.LeftHandEnemy = killableEnemy;
                    Player.LeftHandEnemyOffset = Player.Position - killableEnemy.Position;
                }
            }
            else if (HurtInput.PressedEnded(Key.LeftMouseButton))
            {
                if(Player.LeftHandEnemy != null)
                {
                    Player.LeftHandEnemy.Disabled = false;
                    Player.LeftHandEnemy = null;
                }
            }

            // Mirrors the left hand, using the right hand point and RightHandEnemy.
            if (HurtInput.PressedStarted(Key.RightMouseButton))
            {
                PointF handPos = Player.GetRightHandPoint() + Player.Position;
                List<Enemy> killables = new List<Enemy>();
                foreach (Enemy enemy in Enemies)
                {
                    if (enemy != Player.RightHandEnemy)
                        killables.Add(enemy);
                }

                Enemy killableEnemy = Collision.FindEnemyInCircle(handPos, Player.Radius, killables);

                if (killableEnemy != null && !(killableEnemy.StateMachine.CurrentState is EnemyComponents.FollowCharacterState))
                {
                    killableEnemy.Disabled = true;
                    Player.RightHandEnemy = killableEnemy;
                    Player.RightHandEnemyOffset = Player.Position - killableEnemy.Position;
                }
            }
            else if (HurtInput.PressedEnded(Key.RightMouseButton))
            {
                if (Player.RightHandEnemy != null)
                {
                    Player.RightHandEnemy.Disabled = false;
                    Player.RightHandEnemy = null;
                }
            }

            // Holding Space raises the acceleration modifier from 2 to 4 for this frame.
            if (HurtInput.IsPressed(Key.Space))
                Player.AccelerationModifier = 4f;
            else
                Player.AccelerationModifier = 2f;
        }

        /// <summary>
        /// For example, a player at (500, 400) puts the camera at (300, 100), so the player appears
        /// at (200, 300) on screen.
        /// </summary>
        public PointF ScreenPosition(ref PointF worldPos) => worldPos - CameraPosition;
    }
}
