/*
 * Exports the scene as level data when it starts. Every CollisionObjectCollection becomes a
 * collision polygon and every SpawnPoint a typed spawn with position and rotation, and
 * LevelFile.Export then writes them out.
 */
using System;
using System.Collections.Generic;
using HurtLogic;
using HurtLogic.EditorComponents;
using UnityEngine;

public class EditorMainScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
        var geometry = new LevelGeometry();
        foreach (CollisionObjectCollection collection in FindObjectsOfType(typeof(CollisionObjectCollection)))
        {
            var children = CollisionObjectCollection.FixChildren(collection.transform.GetComponentsInChildren<Transform>(), collection.transform);
            // Unity x and z become logic X and Y scaled by 100, the inverse of the 0.01 factor the
            // runtime scripts apply.
            geometry.CollisionObjects.Add(new CollisionObject { Points = Array.ConvertAll(children, child => new PointF(child.position.x * 100, child.position.z * 100)) });
        }

        var spawnPoints = new List<LevelSpawnPoint>();
        foreach (SpawnPoint spawnPoint in FindObjectsOfType(typeof(SpawnPoint)))
        {
            var position = spawnPoint.transform.position;
            var forward = spawnPoint.transform.forward;
            // A spawn facing +z gets rotation 0, and one facing +x gets atan2(-1, 0) = -π/2.
            spawnPoints.Add(new LevelSpawnPoint { Type = spawnPoint.Type, Position = new PointF(position.x * 100, position.z * 100), Rotation = (float)Math.Atan2(-forward.x, forward.z) });
        }

        LevelFile.Export(geometry, spawnPoints);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
