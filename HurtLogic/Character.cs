/*
 * Moves and turns a circular game character each frame and counts the damage it takes. Move adds
 * speed along a direction. Update then eases the rotation toward _WantedRotation, advances
 * Position unless the step crosses a level wall, and decays Speed. Angles are radians with zero
 * along +X, and CorrectAngle and Diffrence handle wrap-around at 2π.
 */
using System;
using System.Linq;

namespace HurtLogic
{
    public class Character
    {
        public PointF Position;
        public PointF Direction;
        public float SightRadius;
        public float SightAngle;
        public float Speed;

        public const float ROTATION_SPEED = 0.1f;
        public const float MOVEMENT_ACC = 0.75f;
        public const float MOVEMENT_DEACC = 0.005f;

        public float AccelerationModifier = 1f;

        protected float _Rotation;



        public float _WantedRotation;

        public float Radius = 16;

        public event Func<LevelGeometry> GetLevelGeomery;

        public int DamangeTaken;
        public int DamangeLimit;

        public event Action<Character> DamageTakenCallback;


        public bool IsHurt()
        {
            return DamangeTaken >= DamangeLimit;
        }

        public float Rotation
        {
            get { return _Rotation; }
        }

        public virtual void Update()
        {
            // The character turns at most ROTATION_SPEED (0.1 rad) per call and snaps to the
            // target once within one step, so it does not overshoot.
            if (_Rotation != _WantedRotation)
            {
                if (Diffrence(_Rotation, _WantedRotation) <= ROTATION_SPEED)
                {
                    _Rotation = _WantedRotation;
                }
                else
                {
                    Rotate(ref _Rotation, _WantedRotation, ROTATION_SPEED);
                }
            }

            PointF nextPosition = Position + (Direction * Speed);

            if (GetLevelGeomery != null)
            {
                LevelGeometry levelGeometry = GetLevelGeomery();

                PointF foundIntersection = Collision.FindLineIntersection(Position, nextPosition, levelGeometry);

                // Any crossing of a wall edge cancels the whole step, so the character stays in
                // place for this frame.
                if (foundIntersection != PointF.Empty)
                {
                    nextPosition = Position;
                }
            }

            Position = nextPosition;

            // Multiplying by 0.005 almost stops the character every frame, so it keeps moving only
            // while Move is called. For example, one Move gives a 0.75 step and then leaves Speed
            // at 0.00375.
            Speed *= MOVEMENT_DEACC;
        }

        void Rotate(ref float from, float to, float step)
        { 
            if(Diffrence(from - step, to) < Diffrence(from + step, to))
            {
                from -= step;
            }
            else
            {
                from += step;
            }
        }

        /// <summary>
        /// Both angles are also compared after shifting each by π, which covers pairs on either
        /// side of zero. For 0.05 and 6.25 the direct difference is 6.2, the shifted one is about
        /// 0.083, and 0.083 is returned.
        /// </summary>
        private static float Diffrence(float currentRotation, float wantedRotation)
        {

            float diffrence = Math.Abs(CorrectAngle(currentRotation) - CorrectAngle(wantedRotation));

            float diffrence2 = Math.Abs(CorrectAngle(currentRotation + (float)Math.PI) - CorrectAngle(wantedRotation + (float)Math.PI));


            return Math.Min(diffrence2, diffrence);
        }

        public PointF GetSightPointMax()
        {
            PointF dir = PointF.GetRotDir(GetSightRotationMax());

            return (dir * SightRadius);
        }

        public PointF GetSightPointMin()
        {
            PointF dir = PointF.GetRotDir(GetSightRotationMin());

            return (dir * SightRadius);
        }

        /// <summary>
        /// The PointF product turns (1,0)*(sin r, cos r) into (cos r, sin r), so the result is
        /// Radius along the facing minus (Radius, Radius). With r=0 and Radius 16 this gives
        /// (0,-16).
        /// </summary>
        public PointF GetLeftHandPoint()
        {
            PointF dir = new PointF((float)Math.Sin(_Rotation), (float)Math.Cos(_Rotation));

            return (new PointF(1, 0) * dir) * Radius - new PointF(Radius, Radius);
        }

        public PointF GetRightHandPoint()
        {
            PointF dir = new PointF((float)Math.Sin(_Rotation), (float)Math.Cos(_Rotation));

            return (new PointF(-1, 0) * dir) * Radius - new PointF(Radius, Radius);
        }

        protected float GetSightRotationMax()
        {
            return _Rotation  + (SightAngle / 2);
        }

        protected float GetSightRotationMin()
        {
            return _Rotation  - (SightAngle / 2);
        }

        public virtual void Move(PointF direction)
        {
            Direction = direction;

            Speed += (MOVEMENT_ACC * AccelerationModifier);
        }

        /// <summary>
        /// Adding 2π and taking the remainder keeps any input of -2π or more within [0, 2π). For
        /// example, -π/2 becomes 3π/2.
        /// </summary>
        public static float CorrectAngle(float angle)
        {
            double twoPi = 6.283185307179586476925286766559;

            return (float)((angle + twoPi) % twoPi);
        }

        public void SetRotation(float rotation)
        {
            _Rotation = CorrectAngle(rotation);

            _WantedRotation = _Rotation;
        }

        public virtual void TakeDamage()
        {
            DamangeTaken++;

            if (DamageTakenCallback != null) DamageTakenCallback(this);
        }
    }
}
