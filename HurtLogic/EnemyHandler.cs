/*
 * Refreshes a per-enemy record of whether each enemy in the world can currently see the player.
 */
using System.Collections.Generic;

namespace HurtLogic
{
    public class EnemyInformation
    {
        public bool SeeingPlayer;
    }

    public class EnemyHandler
    {
        public Dictionary<Enemy, EnemyInformation> EnemyInformations;

        public WorldView World;

        public EnemyHandler(WorldView world)
        {
            World = world;

            EnemyInformations = new Dictionary<Enemy, EnemyInformation>();
        }

        public void Update()
        {
            foreach (Enemy enemy in World.Enemies)
            {
                // A record is created the first time an enemy appears in World.Enemies and is
                // overwritten on every later Update.
                if (!EnemyInformations.ContainsKey(enemy)) EnemyInformations.Add(enemy, new EnemyInformation());

                EnemyInformations[enemy].SeeingPlayer = Enemy.IsSeeingPlayer(enemy, World);
            }
        }
    }
}
