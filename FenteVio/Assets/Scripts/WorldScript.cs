/*
 * Runs the game scene. Start creates the HurtLogic world, instantiates the player prefab and one
 * prefab per logic enemy, and links each script to its logic object and back to this component.
 * Update advances the logic, publishes Unity's time to the static WorldView clock, and reloads the
 * level once the player's death time is reached. It also supplies shared audio, picking a random
 * clip from the inspector lists for the character scripts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WorldScript : MonoBehaviour
{
    [SerializeField]
    private GameObject PlayerPrefab;

    [SerializeField]
    private GameObject BrutePrefab;
    [SerializeField]
    private GameObject PandaPrefab;
    [SerializeField]
    private GameObject BossPrefab;

    private PlayerScript Player;

    private List<BossScript> Bosses;
    private List<BruteScript> Brutes;
    private List<PandaScript> Pandas;

    /// <summary>
    /// The logic world is null until Start runs, which is why the gizmo checks it.
    /// </summary>
    public HurtLogic.WorldView World;
    public List<AudioClip> HitSounds;
    public List<AudioClip> HitPandaSounds;
    public List<AudioClip> BadHitDialogue;
    public List<AudioClip> KingDialogue;

    public PlayerScript PlayerScript()
    {
        return this.Player;
    }

    public void PlayHitPandaSound(AudioSource source)
    {
        // Random.Range with integers excludes the maximum, so any index from 0 to Count-1 can be
        // picked; an empty list throws on index 0.
        source.PlayOneShot(HitPandaSounds[UnityEngine.Random.Range(0, HitPandaSounds.Count)]);
    }

    public void PlayHitSound(AudioSource source)
    {
        source.PlayOneShot(HitSounds[UnityEngine.Random.Range(0, HitSounds.Count)]);
    }

    public void PlayBadHitDialogue(AudioSource source)
    {
        source.PlayOneShot(BadHitDialogue[UnityEngine.Random.Range(0, BadHitDialogue.Count)]);
    }

    public void PlayKingDialogue(AudioSource source)
    {
        source.PlayOneShot(KingDialogue[UnityEngine.Random.Range(0, KingDialogue.Count)]);
    }

    /// <summary>
    /// Game time at which the level restarts; float.MaxValue means no restart is scheduled.
    /// </summary>
    private double EndGameTime = float.MaxValue;

    void Player_DamageTakenCallback(HurtLogic.Character obj)
    {
        // A damage fraction of 1 or more, e.g. 100 of 100, schedules the restart for the current
        // game time.
        if (Player.GetDamageProcent() >= 1.0f)
        {
            EndGameTime = HurtLogic.WorldView.GameTime;
        }
    }

    public void OnDrawGizmos()
    {
        if (this.World != null)
        {
            Gizmos.color = Color.blue;
            foreach (var collisionObject in this.World.LevelGeometry.CollisionObjects)
            {
                for (int i = 0; i < collisionObject.Points.Length; i++)
                {
                    // Wraps to 0 on the last point so each polygon is drawn closed, at height 0.5.
                    var next = (i + 1) % collisionObject.Points.Length;
                    var a = new Vector3(collisionObject.Points[i].X * 0.01f, 0.5f, collisionObject.Points[i].Y * 0.01f);
                    var b = new Vector3(collisionObject.Points[next].X * 0.01f, 0.5f, collisionObject.Points[next].Y * 0.01f);
                    Gizmos.DrawLine(a, b);
                }
            }
        }
    }

    void Start()
    {
        World = new HurtLogic.WorldView();

        var spawnedPlayerGO = (GameObject)Instantiate(this.PlayerPrefab);
        this.Player = spawnedPlayerGO.GetComponent<PlayerScript>();
        // Assigned before the player's Start runs, which subscribes to this logic player's events.
        // Unity defers Start, so setting the field just after Instantiate is in time.
        this.Player.Player = World.Player;

        this.Player.Player.DamageTakenCallback += Player_DamageTakenCallback;

        Bosses = new List<BossScript>();
        Brutes = new List<BruteScript>();
        Pandas = new List<PandaScript>();

        foreach (var enemy in World.Enemies)
        {
            switch (enemy.Type)
            {
                case HurtLogic.EnemyType.Boss:
                    {
                        var spawnedEnemyGO = (GameObject)Instantiate(this.BossPrefab);
                        var spawnedEnemy = spawnedEnemyGO.GetComponent<BossScript>();
                        // World and Enemy are likewise set before the enemy script's Start
                        // registers its handlers.
                        spawnedEnemy.World = this;
                        Bosses.Add(spawnedEnemy);
                        spawnedEnemy.Enemy = enemy;
                        break;
                    }

                case HurtLogic.EnemyType.Brute:
                    {
                        var spawnedEnemyGO = (GameObject)Instantiate(this.BrutePrefab);
                        var spawnedEnemy = spawnedEnemyGO.GetComponent<BruteScript>();
                        spawnedEnemy.World = this;
                        Brutes.Add(spawnedEnemy);
                        spawnedEnemy.Enemy = enemy;
                        break;
                    }

                case HurtLogic.EnemyType.Panda:
                    {
                        var spawnedEnemyGO = (GameObject)Instantiate(this.PandaPrefab);
                        var spawnedEnemy = spawnedEnemyGO.GetComponent<PandaScript>();
                        spawnedEnemy.World = this;
                        Pandas.Add(spawnedEnemy);
                        spawnedEnemy.Enemy = enemy;
                        break;
                    }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The logic step runs before this frame's GameTime and DeltaTime are written, so it sees
        // the previous frame's values.
        World.Update();
        HurtLogic.WorldView.GameTime = Time.timeSinceLevelLoad;
        HurtLogic.WorldView.DeltaTime = Time.deltaTime;

        if (EndGameTime <= HurtLogic.WorldView.GameTime)
        {
            // Reloads the currently loaded level, which rebuilds the world in Start.
            Application.LoadLevel(Application.loadedLevel);
        }
    }
}
