/*
 * Tests the game's logic with no Unity engine: a WorldView is built from the LevelFile.txt that
 * LevelFile.Export writes, keys are fed through HurtInput.InvokePress and InvokeRelease, and Frame
 * steps the world along the static WorldView clock. The assembly attribute below turns off
 * parallel runs for both test classes, which share that file and static state such as HurtInput,
 * WorldView.GameTime and Engine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HurtLogic;
using HurtLogic.EditorComponents;
using HurtLogic.EnemyComponents;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HurtLogicTests
{
    internal static LevelSpawnPoint Spawn(CharacterType type, float x, float y, float rotation = 0)
    {
        // Positions are in level units and rotations in radians.
        return new LevelSpawnPoint { Type = type, Position = new PointF(x, y), Rotation = rotation };
    }

    internal static LevelGeometry Geometry(params PointF[] points)
    {
        LevelGeometry geometry = new LevelGeometry();
        geometry.CollisionObjects.Add(new CollisionObject { Points = points });
        return geometry;
    }

    // Writes the LevelFile.txt that the WorldView constructor imports, with no key held.
    static WorldView World(LevelGeometry geometry, params LevelSpawnPoint[] spawnPoints)
    {
        LevelFile.Export(geometry, spawnPoints.ToList());
        // HurtInput and WorldView's clock are static and outlive a test, so each world is made
        // only after both are reset here.
        foreach (Key key in Enum.GetValues(typeof(Key)))
            HurtInput.InvokeRelease(key);
        HurtInput.LateUpdate();
        WorldView.GameTime = 0;
        return new WorldView();
    }

    // Frames as WorldScript.Update runs them, at 50 a second.
    static void Frame(WorldView world, int frames = 1)
    {
        for (int i = 0; i < frames; i++)
        {
            // Update runs before the clock moves on, so the first frame of each call sees whatever
            // GameTime the test set just before it.
            world.Update();
            WorldView.GameTime += 0.02;
            WorldView.DeltaTime = 0.02;
        }
    }

    [Fact]
    public void LevelFileReadsBackWhatExportWrote()
    {
        LevelGeometry geometry = Geometry(new PointF(-1.5f, 2), new PointF(300, 2), new PointF(300, 400.25f));
        LevelFile.Export(geometry, new List<LevelSpawnPoint> { Spawn(CharacterType.Player, 1, 2, 0.5f), Spawn(CharacterType.Brute, -3.5f, 4, 3.25f) });

        LevelGeometry read = new LevelGeometry();
        List<LevelSpawnPoint> spawnPoints = new List<LevelSpawnPoint>();
        LevelFile.Import(ref read, ref spawnPoints);

        // Negative and fractional values such as -1.5 and 400.25 must come back unchanged.
        Assert.Equal(geometry.CollisionObjects[0].Points, read.CollisionObjects.Single().Points);
        Assert.Equal(new[] { CharacterType.Player, CharacterType.Brute }, spawnPoints.Select(s => s.Type));
        Assert.Equal(new PointF(-3.5f, 4), spawnPoints[1].Position);
        Assert.Equal(3.25f, spawnPoints[1].Rotation);
    }

    [Fact]
    public void WorldViewPlacesThePlayerAndSpawnsEachEnemy()
    {
        // The player's spawn is listed second, yet only enemies go into Enemies, and they keep the
        // file's order.
        WorldView world = World(new LevelGeometry(), Spawn(CharacterType.Panda, 1, 1), Spawn(CharacterType.Player, 10, 20), Spawn(CharacterType.Brute, 2, 3, 1), Spawn(CharacterType.Boss, 4, 4));

        Assert.Equal(new PointF(10, 20), world.Player.Position);
        Assert.Equal(new[] { EnemyType.Panda, EnemyType.Brute, EnemyType.Boss }, world.Enemies.Select(e => e.Type));
        Assert.Equal(new PointF(2, 3), world.Enemies[1].Position);
        Assert.Equal(1, world.Enemies[1].Rotation);
    }

    [Fact]
    public void HoldingWMovesThePlayerUntilAnEdgeStopsIt()
    {
        // W walks the player towards −Y and into the edge at Y −20, which leaves it between −20
        // and −18 with X still 0.
        WorldView world = World(Geometry(new PointF(-50, -20), new PointF(50, -20)), Spawn(CharacterType.Player, 0, 0));
        HurtInput.InvokePress(Key.W);

        Frame(world, 5);
        Assert.True(world.Player.Position.Y < -5);

        Frame(world, 30);
        Assert.InRange(world.Player.Position.Y, -20f, -18f);
        Assert.Equal(0, world.Player.Position.X);
    }

    [Fact]
    public void APunchKillsAPandaHurtsABruteAndTurnsAWitnessIntoAFollower()
    {
        WorldView world = World(new LevelGeometry(), Spawn(CharacterType.Player, 150, 0), Spawn(CharacterType.Panda, 100, 300, 1.57f),
            Spawn(CharacterType.Brute, 60, 0, 0.5f), Spawn(CharacterType.Brute, -400, 0, 3.14f));
        // Enemies keep the file's order without the player. The brute at (60, 0), near the player,
        // is the witness, and the far one at (−400, 0) is the one punched.
        Enemy panda = world.Enemies[0], witness = world.Enemies[1], brute = world.Enemies[2];
        Frame(world);

        world.Player.HitLeft(panda);
        Assert.True(panda.Dead);
        Assert.IsType<FollowCharacterState>(witness.StateMachine.CurrentState);
        Assert.Same(world.Player, witness.StateMachine.FollowCharacter);
        Frame(world, 5);
        // The player lies straight along +X from the witness, at (150, 0) against (60, 0), so
        // facing it means rotation 0.
        Assert.Equal(0, witness.Rotation, 3);

        world.Player.HitLeft(witness);
        Assert.Equal(0, witness.DamangeTaken);

        // The brute counts as hurt only after DamangeLimit right hits, and never before.
        for (int i = 0; i < brute.DamangeLimit; i++)
        {
            Assert.False(brute.IsHurt());
            world.Player.HitRight(brute);
        }
        Assert.True(brute.IsHurt());

        // 250 frames of 0.02 s make 5 seconds.
        Frame(world, 250);
        Assert.InRange(PointF.Distance(witness.Position, world.Player.Position), 0, 10);
        Assert.True(world.Player.DamangeTaken > 0);
    }

    [Fact]
    public void TheLeftMouseButtonGrabsAnEnemyAndReleasingItLetsGo()
    {
        WorldView world = World(new LevelGeometry(), Spawn(CharacterType.Player, 0, 0), Spawn(CharacterType.Panda, 0, -30));
        Enemy panda = world.Enemies[0];

        HurtInput.InvokePress(Key.LeftMouseButton);
        HurtInput.InvokePress(Key.W);
        Frame(world, 10);
        Assert.Same(panda, world.Player.LeftHandEnemy);
        Assert.True(panda.Disabled);
        Assert.True(world.Player.Position.Y < -10);
        // While the player walks, the held panda stays 16 level units to the player's +X.
        Assert.Equal(world.Player.Position + new PointF(16, 0), panda.Position);

        HurtInput.InvokeRelease(Key.LeftMouseButton);
        Frame(world, 10);
        Assert.Null(world.Player.LeftHandEnemy);
        Assert.False(panda.Disabled);
        Assert.True(PointF.Distance(world.Player.Position, panda.Position) > 16);
    }

    [Fact]
    public void EnemiesThinkThenStrollAndTheBossSitsOnItsThrone()
    {
        WorldView world = World(new LevelGeometry(), Spawn(CharacterType.Player, 0, 0), Spawn(CharacterType.Brute, 900, 900), Spawn(CharacterType.Boss, -900, -900));
        EnemyStateMachine brute = world.Enemies[0].StateMachine, boss = world.Enemies[1].StateMachine;

        Frame(world);
        Assert.IsType<ThinkingState>(brute.CurrentState);
        // 70 frames are only 1.4 seconds, so the test then jumps the clock 3 seconds to start the
        // brute strolling, and 6 more to send it back to thinking.
        Frame(world, 70);
        Assert.IsType<ThinkingState>(brute.CurrentState);

        WorldView.GameTime += 3;
        Frame(world, 2);
        Assert.IsType<StrollingState>(brute.CurrentState);

        WorldView.GameTime += 6;
        Frame(world, 2);
        Assert.IsType<ThinkingState>(brute.CurrentState);
        Assert.IsType<Boss_SitOnThroneState>(boss.CurrentState);
    }

    [Fact]
    public void AHurtEnemyWithNobodyToFightStrollsAndTheWorldGoesOn()
    {
        WorldView world = World(new LevelGeometry(), Spawn(CharacterType.Player, 150, 0), Spawn(CharacterType.Panda, 30, 0), Spawn(CharacterType.Brute, 60, 0));
        Enemy panda = world.Enemies[0], brute = world.Enemies[1];
        Frame(world);

        // A brute already at its damage limit counts as hurt. After the panda takes damage it is
        // strolling, and W still moves the player afterwards.
        brute.DamangeTaken = brute.DamangeLimit;
        panda.TakeDamage();
        Assert.IsType<StrollingState>(brute.StateMachine.CurrentState);

        HurtInput.InvokePress(Key.W);
        Frame(world, 2);
        Assert.True(world.Player.Position.Y < 0);
    }

    [Fact]
    public void AnEnemySeesThePlayerOnlyNearInItsConeAndPastNoWall()
    {
        WorldView world = World(Geometry(new PointF(-20, -50), new PointF(20, -50)), Spawn(CharacterType.Player, 0, 0),
            Spawn(CharacterType.Brute, -100, 0), Spawn(CharacterType.Brute, -600, 0), Spawn(CharacterType.Brute, -100, 0, 1.57f),
            Spawn(CharacterType.Brute, 0, -100, 1.57f), Spawn(CharacterType.Brute, 100, 0, 3.14f));

        // Case by case, with rotation 0 facing +X: the brute at (−100, 0) faces the player and
        // sees it, and the one at (−600, 0) is too far. The one at (−100, 0) turned 1.57 has the
        // player outside its cone, and the wall from (−20, −50) to (20, −50) lies between the
        // player and the one at (0, −100). The one at (100, 0) turned 3.14 faces −X, towards the
        // player.
        Assert.Equal(new[] { true, false, false, false, true }, world.Enemies.Select(e => Enemy.IsSeeingPlayer(e, world)));
    }

    [Fact]
    public void PointFWritesAndParsesTheLevelFilesPoints()
    {
        // Each coordinate is written with a leading '$', so "$-1.5$20" is (−1.5, 20), while a
        // third coordinate or a bare word does not parse.
        Assert.Equal("$-1.5$20", new PointF(-1.5f, 20).ToString());
        Assert.Equal(new PointF(-1.5f, 20), PointF.Parse("$-1.5$20"));
        Assert.True(PointF.CanParse("$1$2"));
        Assert.False(PointF.CanParse("Panda"));
        Assert.False(PointF.CanParse("$1$2$3"));
    }
}
