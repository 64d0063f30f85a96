/*
 * Represents level walls as polygons, each a closed loop of points.
 */
using System.Collections.Generic;

namespace HurtLogic
{
    public class LevelGeometry
    {
        public List<CollisionObject> CollisionObjects = new List<CollisionObject>();
    }

    public class CollisionObject
    {
        public PointF[] Points;
    }
}
