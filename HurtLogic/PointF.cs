/*
 * Defines a small 2D vector used for positions, directions and file text. Besides arithmetic, it
 * gives a combined cross and dot product, unit-circle directions, and a $X$Y text form written and
 * read with the invariant culture.
 */
using System;

namespace HurtLogic
{
    public struct PointF
    {
        public float X;
        public float Y;

        /// <summary>
        /// Marks "no result" throughout the code, for example when no intersection is found. Parse
        /// also starts from this value.
        /// </summary>
        public static PointF Empty = new PointF(-1, -1);

        public static PointF Zero = new PointF(0, 0);

        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static PointF operator -(PointF c1, PointF c2)
        {
            return new PointF(c1.X - c2.X, c1.Y - c2.Y);
        }

        public static PointF operator +(PointF c1, PointF c2)
        {
            return new PointF(c1.X + c2.X, c1.Y + c2.Y);
        }

        public static PointF operator *(PointF c1, float c2)
        {
            return new PointF(c1.X * c2, c1.Y * c2);
        }

        /// <summary>
        /// X holds the 2D cross product and Y the dot product. For example, (1,0)*(0,1) gives
        /// (1,0).
        /// </summary>
        public static PointF operator *(PointF c1, PointF c2)
        {
            return new PointF((c1.X * c2.Y) - (c1.Y * c2.X), (c1.X * c2.X) + (c1.Y * c2.Y));
        }

        public static bool operator ==(PointF c1, PointF c2)
        {
            return c1.X == c2.X && c1.Y == c2.Y;
        }

        public static bool operator !=(PointF c1, PointF c2)
        {
            return !(c1 == c2);
        }

        public static PointF GetRotDir(float rotation)
        {
            return new PointF((float)Math.Cos(rotation), (float)Math.Sin(rotation));
        }

        /// <summary>
        /// A zero vector is left as is rather than divided by a zero length.
        /// </summary>
        public void Normalize()
        {
            if (X == 0 && Y == 0) return;

            float length = (float)Math.Sqrt((X * X) + (Y * Y));

            X /= length;
            Y /= length;
        }

        public float Length()
        {
            return (float)Math.Sqrt((X * X) + (Y * Y));
        }

        public static float Distance(PointF c1, PointF c2)
        {
            float x = c1.X - c2.X;
            float y = c1.Y - c2.Y;

            if (x == 0 && y == 0) return 0;

            float diffrence = (float)Math.Sqrt((x*x) + (y*y));

            return diffrence;
        }

        public override string ToString()
        {
            // The invariant culture keeps a dot as the decimal separator, so the text reads back
            // the same on any locale.
            return "$" + X.ToString(System.Globalization.CultureInfo.InvariantCulture) + "$" + Y.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Only checks for exactly two $-separated pieces, not that they are numbers, so Parse can
        /// still throw.
        /// </summary>
        public static bool CanParse(string text)
        {
            string[] split = text.Split(new char[] { '$' }, StringSplitOptions.RemoveEmptyEntries);

            if (split.Length == 2) return true;

            return false;
        }

        public static PointF Parse(string text)
        {
            PointF point = Empty;
            string[] split = text.Split(new char[] { '$' }, StringSplitOptions.RemoveEmptyEntries);
            point.X = float.Parse(split[0], System.Globalization.CultureInfo.InvariantCulture);
            point.Y = float.Parse(split[1], System.Globalization.CultureInfo.InvariantCulture);

            return point;
        }
    }
}
