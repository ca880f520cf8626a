// Stand-in for the Unity engine: Quaternion, on System.Numerics; Euler angles in degrees, applied z, then x, then y.
using System;
using Q = System.Numerics.Quaternion;

namespace UnityEngine
{
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        Quaternion(Q q)
        {
            x = q.X;
            y = q.Y;
            z = q.Z;
            w = q.W;
        }

        Q N
        {
            get { return new Q(x, y, z, w); }
        }

        public static Quaternion identity
        {
            get { return new Quaternion(Q.Identity); }
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion(Q.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
        }

        public Vector3 eulerAngles
        {
            get
            {
                Vector3 f = this * Vector3.forward;
                Vector3 u = this * Vector3.up;
                Vector3 r = this * new Vector3(1f, 0f, 0f);
                return new Vector3(Angle(MathF.Asin(Math.Clamp(-f.y, -1f, 1f))), Angle(MathF.Atan2(f.x, f.z)), Angle(MathF.Atan2(r.y, u.y)));
            }
        }

        static float Angle(float radians)
        {
            return (radians * Mathf.Rad2Deg + 360f) % 360f;
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            if (forward.magnitude < 1e-5f)
            {
                return identity;
            }
            Vector3 f = forward.normalized;
            return Euler(MathF.Asin(-f.y) * Mathf.Rad2Deg, MathF.Atan2(f.x, f.z) * Mathf.Rad2Deg, 0f);
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            return new Quaternion(Q.Lerp(a.N, b.N, Mathf.Clamp01(t)));
        }

        public static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(Q.Inverse(q.N));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(a.N * b.N);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            System.Numerics.Vector3 r = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(v.x, v.y, v.z), q.N);
            return new Vector3(r.X, r.Y, r.Z);
        }
    }
}
