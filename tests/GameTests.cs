/*
 * Runs the example host end to end: each test writes LevelFile.txt through LevelFile.Export, loads
 * a level with Program.Start and steps it with Program.Run, then checks the returned status text
 * or the scripts in Engine.Behaviours. Start rebuilds the level list and each load clears the
 * scene. The level file, Input's last held keys and the console are shared by the whole process,
 * though, so these tests rely on the assembly-wide switch in HurtLogicTests.cs that turns off
 * parallel runs.
 */
using System;
using System.IO;
using System.Linq;
using HurtLogic;
using HurtLogic.EditorComponents;
using HurtLogic.EnemyComponents;
using UnityEngine;
using Xunit;
using static HurtLogicTests;

public class GameTests
{
    // Writes the level, then starts the example on the Game level and runs its first frame.
    static WorldScript Game(params LevelSpawnPoint[] spawnPoints)
    {
        LevelFile.Export(new LevelGeometry(), spawnPoints.ToList());
        Program.Start("Game");
        // One frame makes Engine.Frame send Start to every new script before the test reads them.
        Program.Run("1");
        return Engine.Behaviours.OfType<WorldScript>().Single();
    }

    static T Script<T>(int index = 0)
    {
        // Behaviours keep the order in which they were made, so the index picks the nth script of
        // that type.
        return Engine.Behaviours.OfType<T>().ElementAt(index);
    }

    [Fact]
    public void SpaceOnTheStartLevelLoadsTheGameWithAScriptPerCharacter()
    {
        LevelFile.Export(new LevelGeometry(), new[] { Spawn(CharacterType.Player, 0, 0), Spawn(CharacterType.Panda, 50, 0), Spawn(CharacterType.Brute, 0, 50), Spawn(CharacterType.Panda, 90, 0), Spawn(CharacterType.Boss, 0, 90) }.ToList());
        Program.Start("Start");
        Assert.StartsWith("level Start", Program.Run("1"));

        // Space's level load takes effect at the end of that frame, so its status already says
        // Game. The next frame then starts the new scripts, one per spawn point, two of them
        // pandas.
        Assert.StartsWith("level Game", Program.Run("1 Space"));
        Program.Run("1");
        Assert.Single(Engine.Behaviours.OfType<PlayerScript>());
        Assert.Equal(2, Engine.Behaviours.OfType<PandaScript>().Count());
        Assert.Single(Engine.Behaviours.OfType<BruteScript>());
        Assert.Single(Engine.Behaviours.OfType<BossScript>());
    }

    [Fact]
    public void WMovesThePlayerMouseXTurnsItAndTheCameraFollows()
    {
        Game(Spawn(CharacterType.Player, 100, 200));
        PlayerScript player = Script<PlayerScript>();
        Transform camera = Script<CameraScript>().transform;

        Program.Run("20 W");
        Assert.True(player.Player.Position.Y < 180);
        // Scene z is level Y in hundredths, and the spawn's X of 100 puts the player at scene x 1.
        Assert.Equal(player.Player.Position.Y * 0.01f, player.transform.position.z, 4);
        Assert.Equal(1, player.transform.position.x, 4);

        Program.Run("10 mouse=2");
        Assert.Equal(2 * Math.PI - 1, player.Player.Rotation, 3);
        Assert.Equal(Math.Sin(1), player.transform.forward.x, 3);

        Program.Run("2");
        Vector3 offset = player.transform.position + player.transform.forward * 0.5f + player.transform.up * 0.3f;
        Assert.True(Vector3.Distance(offset, camera.position) < 0.001f);
        // 0.583 is the camera's distance from the player, √(0.5² + 0.3²) ≈ 0.5831, so the camera's
        // forward reaches the player exactly.
        Assert.True(Vector3.Distance(player.transform.position, camera.position + camera.forward * 0.583f) < 0.001f);
    }

    [Fact]
    public void AFistWalkedIntoAPandaKillsItAndTheBruteThatSeesItFollows()
    {
        Game(Spawn(CharacterType.Player, 0, 200), Spawn(CharacterType.Panda, 0, 120), Spawn(CharacterType.Brute, -250, 100));
        PandaScript panda = Script<PandaScript>();
        Assert.Contains("Panda 0.00 120.00 ThinkingState sees False graphic Graphic HappyTexture", Program.Run("1"));
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // Sounds are written to standard output, so the test captures it, and the finally block
        // restores it so that a failed run leaves nothing redirected.
        Console.SetOut(output);
        try
        {
            Program.Run("40 W");
        }
        finally
        {
            Console.SetOut(console);
        }

        Assert.True(panda.Enemy.Dead);
        Assert.Contains("sound HitPandaSounds", output.ToString());
        Assert.Contains("Panda 0.00 120.00 TakeDamageState sees False graphic Graphic DeadTexture", Program.Run("1"));
        Assert.Contains("graphic DeadGraphic DeadTexture", Program.Run("25"));
        Assert.IsType<FollowCharacterState>(Script<BruteScript>().Enemy.StateMachine.CurrentState);
    }

    [Fact]
    public void QGrabsAnEnemyInTheLeftHandsReachUntilItIsReleased()
    {
        Game(Spawn(CharacterType.Player, 0, 0), Spawn(CharacterType.Panda, 0, -30));
        HurtLogic.Player player = Script<PlayerScript>().Player;
        PandaScript panda = Script<PandaScript>();

        // Q goes down on the first of these frames. Keeping it in the next line keeps it held, and
        // leaving it out of the "20 S" line releases it.
        Program.Run("2 Q");
        Program.Run("20 Q S");
        Assert.Same(panda.Enemy, player.LeftHandEnemy);
        Assert.True(player.Position.Y > 20);
        Assert.Equal(player.Position + new PointF(16, 0), panda.Enemy.Position);
        Assert.Equal(panda.Enemy.Position.Y * 0.01f, panda.transform.position.z, 4);

        Program.Run("20 S");
        Assert.Null(player.LeftHandEnemy);
        Assert.False(panda.Enemy.Disabled);
        Assert.True(player.Position.Y - panda.Enemy.Position.Y > 20);
    }

    [Fact]
    public void AFollowersHitsTintTheCameraRedUntilTheLevelReloads()
    {
        WorldScript world = Game(Spawn(CharacterType.Player, 0, 200), Spawn(CharacterType.Panda, 0, 120), Spawn(CharacterType.Brute, -40, 150));
        HurtLogic.Player player = world.World.Player;

        Program.Run("40 W");
        // Each wait stops after 500 frames, so a broken run fails the test rather than hanging.
        for (int i = 0; i < 500 && player.DamangeTaken == 0; i++)
            Program.Run("1");
        Assert.Contains("tint RGBA(1.000, 0.000, 0.000, 0.200)", Program.Run("1"));

        // The old world script leaves Behaviours when the level reloads. The player read earlier
        // keeps its 5 damage, while the status shows the new player at 0/5.
        for (int i = 0; i < 500 && Engine.Behaviours.Contains(world); i++)
            Program.Run("1");
        Assert.Equal(5, player.DamangeTaken);
        Assert.Contains("player 0.00 200.00 rotation 0.00 damage 0/5", Program.Run("1"));
    }

    [Fact]
    public void TheEditorLevelWritesItsLayoutToTheLevelFileThatTheGameLoads()
    {
        LevelFile.Export(Geometry(new PointF(-400, -400), new PointF(400, -400), new PointF(0, 400)), new[] { Spawn(CharacterType.Player, 0, 200), Spawn(CharacterType.Brute, -250, 100, 1) }.ToList());
        Program.Start("Editor");
        // With the file deleted, the file read below must be the one the editor level writes
        // during its frame.
        File.Delete("LevelFile.txt");
        Program.Run("1");

        WorldView world = new WorldView();
        Assert.Equal("-400,-400 400,-400 0,400", string.Join(" ", world.LevelGeometry.CollisionObjects.Single().Points.Select(p => $"{p.X:F0},{p.Y:F0}")));
        Assert.Equal("0,200", $"{world.Player.Position.X:F0},{world.Player.Position.Y:F0}");
        Enemy brute = world.Enemies.Single();
        Assert.Equal("Brute -250,100 1.00", $"{brute.Type} {brute.Position.X:F0},{brute.Position.Y:F0} {brute.Rotation:F2}");
    }
}
