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
            panda.AccelerationModifier = 1.5f;
            panda.Radius = 12;

            panda.World = world;

            return panda;
        }

        public static Enemy Brute(WorldView world)
        {
            Enemy panda = new Enemy();
            panda.SightRadius = 500;
            panda.SightAngle = (float)Math.PI / 1.5f;
            panda.Type = EnemyType.Brute;
            panda.AccelerationModifier = 1;
            panda.Radius = 16;
            panda.DamangeLimit = 5;

            panda.World = world;

            return panda;
        }

        public static Enemy Boss(WorldView world)
        {
            Enemy panda = new Enemy();
            panda.SightRadius = 1000;
            panda.SightAngle = (float)Math.PI / 1.5f;
            panda.Type = EnemyType.Boss;
            panda.AccelerationModifier = 2;
            panda.Radius = 32;
            panda.DamangeLimit = 100;

            panda.World = world;

            return panda;
        }
    }
}
