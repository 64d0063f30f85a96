/*
 * Saves and loads level polygons and spawn points in one fixed text file. Each record is written
 * on its own line as ¤, a tag, then '|'-separated fields, with points in PointF's $X$Y form.
 * Import splits the whole text on ¤ and handles each record by its tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace HurtLogic.EditorComponents
{
    public static class LevelFile
    {
        static string path = "LevelFile.txt";

        public static void Export(LevelGeometry geometry, List<LevelSpawnPoint> spawnPoints)
        {
            if (!File.Exists(path))
            {
                using (FileStream fs = File.Create(path)) { }
            }

            // File.CreateText truncates the file, so each export replaces the previous contents
            // entirely.
            using (StreamWriter sw = File.CreateText(path))
            {
                foreach (CollisionObject collisionObject in geometry.CollisionObjects)
                {
                    string exportRow = "¤(Col)";

                    foreach (PointF point in collisionObject.Points)
                    {
                        exportRow += "|" + point.ToString();
                    }

                    sw.WriteLine(exportRow);
                }

                foreach (LevelSpawnPoint levelSpawnPoint in spawnPoints)
                {
                    string exportRow = "¤(Spawn)";

                    exportRow += "|" + levelSpawnPoint.Position.ToString();
                    exportRow += "|" + levelSpawnPoint.Type.ToString();
                    exportRow += "|" + levelSpawnPoint.Rotation.ToString();

                    sw.WriteLine(exportRow);
                }
            }

           
        }

        public static void Import(ref LevelGeometry geometry, ref List<LevelSpawnPoint> SpawnPoints)
        {
            string fileText = File.ReadAllText(path);

            // Splitting on ¤ rather than on line breaks leaves each record's newline attached to
            // its last field. This still parses because float.Parse accepts trailing whitespace.
            string[] lines = fileText.Split(new char[] { '¤' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string line in lines)
            {
                if (line.StartsWith("(Col)"))
                {
                    CollisionObject obj = new CollisionObject();

                    string trimmed = line.Replace("(Col)", string.Empty);

                    string[] splitInformation = trimmed.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                    List<PointF> points = new List<PointF>();

                    foreach (string information in splitInformation)
                    {
                        // Fields that do not split into exactly two $-pieces are skipped, so a
                        // polygon keeps only its parsable points.
                        if (PointF.CanParse(information)) points.Add(PointF.Parse(information));
                    }

                    obj.Points = points.ToArray();

                    // Import appends to the passed geometry and list without clearing them, so
                    // importing twice duplicates every object.
                    geometry.CollisionObjects.Add(obj);
                }
                else if (line.StartsWith("(Spawn)"))
                {
                    LevelSpawnPoint levelSpawnPoint = new LevelSpawnPoint();

                    string trimmed = line.Replace("(Spawn)", string.Empty);

                    string[] splitInformation = trimmed.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

                    // A spawn record needs Position, Type and Rotation in that order, and fewer
                    // fields throw. Type must be a CharacterType name, as written by Export.
                    levelSpawnPoint.Position = PointF.Parse(splitInformation[0]);
                    levelSpawnPoint.Type = (CharacterType)Enum.Parse(typeof(CharacterType), splitInformation[1]);
                    levelSpawnPoint.Rotation = float.Parse(splitInformation[2]);

                    SpawnPoints.Add(levelSpawnPoint);
                }
            }
        }
    }

    public class LevelSpawnPoint
    {
        public CharacterType Type;
        public PointF Position;
        public float Rotation;
    }
}
