/*
 * Provides segment-intersection and circle-overlap tests for movement blocking, line of sight and
 * hit detection. The geometry overload runs every edge of every collision polygon through the
 * two-segment test and reports the first crossing, with PointF.Empty meaning none.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace HurtLogic
{
    static class Collision
    {
        /// <summary>
        /// Each segment is written as a·x + b·y = c and the pair is solved by Cramer's rule. A det
        /// of 0 means parallel or collinear lines and gives no hit.
        /// </summary>
        public static PointF FindLineIntersection(PointF startPoint, PointF endPoint, PointF startPoint2, PointF endPoint2)
        {
            float a = endPoint.Y - startPoint.Y;
            float b = startPoint.X - endPoint.X;
            float c = (a * startPoint.X) + (b * startPoint.Y);

            float e = endPoint2.Y - startPoint2.Y;
            float f = startPoint2.X - endPoint2.X;
            float g = (e * startPoint2.X) + (f * startPoint2.Y);

            float det = (a * f) - (e * b);

            if (det == 0) return PointF.Empty;

            PointF intersection = new PointF(((f * c) - (b * g)) / det,
            ((a * g) - (e * c)) / det);

            // The solved point lies on both infinite lines, so it counts only if it falls inside
            // the bounding box of each segment.
            if (intersection.X <= Math.Max(startPoint2.X, endPoint2.X) && intersection.X >= Math.Min(startPoint2.X, endPoint2.X)
            && intersection.Y <= Math.Max(startPoint2.Y, endPoint2.Y) && intersection.Y >= Math.Min(startPoint2.Y, endPoint2.Y)
            && intersection.X <= Math.Max(startPoint.X, endPoint.X) && intersection.X >= Math.Min(startPoint.X, endPoint.X)
            && intersection.Y <= Math.Max(startPoint.Y, endPoint.Y) && intersection.Y >= Math.Min(startPoint.Y, endPoint.Y))
            {
                return intersection;
            }

            return PointF.Empty;
        }

        internal static PointF FindLineIntersection(PointF startPoint, PointF endPoint, LevelGeometry levelGeometry)
        {
            foreach (CollisionObject collisionObject in levelGeometry.CollisionObjects)
            {
                for (int i = 0; i < collisionObject.Points.Length; i++)
                {
                    PointF startPoint2 = collisionObject.Points[i];
                    // The modulo closes the polygon by joining the last point to the first. The
                    // first hit in list order is returned, not the nearest.
                    PointF endPoint2 = collisionObject.Points[(i + 1) % collisionObject.Points.Length];

                    PointF foundIntersection = FindLineIntersection(startPoint, endPoint, startPoint2, endPoint2);

                    if (foundIntersection != PointF.Empty)
                    {
                        return foundIntersection;
                    }
                }
            }

            return PointF.Empty;
        }

        /// <summary>
        /// Returns the first enemy in list order whose circle overlaps the given one. The
        /// comparison is strict, so circles that only touch do not count.
        /// </summary>
        public static Enemy FindEnemyInCircle(PointF point, float radius, List<Enemy> characters)
        {
            foreach (Enemy character in characters)
            {
                if (PointF.Distance(point, character.Position) < (radius + character.Radius))
                {
                    return character;
                }
            }

            return null;
        }
    }
}
