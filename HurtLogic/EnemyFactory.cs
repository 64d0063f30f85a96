/*
 * Builds the three preset enemy kinds, each tied to the given world. Panda's cone is π/2 wide and
 * Brute's and Boss's are π/1.5. Panda keeps DamangeLimit 0, while Brute and Boss need 5 and 100
 * hits to count as hurt.
 */
using System;

namespace HurtLogic
{
    public static class EnemyFactory
    {
        public static Enemy Panda(WorldView world)
        {
            Enemy panda = new Enemy();
            panda.SightRadius = 100;
            panda.SightAngle = (float)Math.PI / 2;
            panda.Type = EnemyType.Panda;
            // A modifier of 1.5 makes one Move add 1.125 to Speed instead of 0.75.
            panda.AccelerationModifier = 1.5f;
            panda.Radius = 12;

            panda.World = world;

            return panda;
        }

        public static Enemy Brute(WorldView world)
        {
            Enemy brute = new Enemy();
            brute.SightRadius = 500;
            brute.SightAngle = (float)Math.PI / 1.5f;
            brute.Type = EnemyType.Brute;
            brute.AccelerationModifier = 1;
            brute.Radius = 16;
            brute.DamangeLimit = 5;

            brute.World = world;

            return brute;
        }

        public static Enemy Boss(WorldView world)
        {
            Enemy boss = new Enemy();
            boss.SightRadius = 1000;
            boss.SightAngle = (float)Math.PI / 1.5f;
            boss.Type = EnemyType.Boss;
            boss.AccelerationModifier = 2;
            boss.Radius = 32;
            boss.DamangeLimit = 100;

            boss.World = world;

            return boss;
        }
    }
}
