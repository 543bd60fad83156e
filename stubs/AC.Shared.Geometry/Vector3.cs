// Stand-in for the maker's geometry library (AC.Shared.Geometry), which no registry serves:
// three-dimensional vectors, matrices and rotations, with the members this code base calls.
using System;
using System.Collections.Generic;

namespace AC.Shared.Geometry
{
    [Serializable]
    public class Vector3
    {
        private double mX;
        private double mY;
        private double mZ;

        public Vector3(double x, double y, double z)
        {
            mX = x;
            mY = y;
            mZ = z;
        }

        /// <summary>
        /// A vector from the first three values of an array.
        /// </summary>
        public Vector3(double[] values)
            : this(values[0], values[1], values[2])
        {
        }

        public Vector3(Vector3 other)
            : this(other.mX, other.mY, other.mZ)
        {
        }

        public static Vector3 Zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 YAxis
        {
            get { return new Vector3(0, 1, 0); }
        }

        public static Vector3 ZAxis
        {
            get { return new Vector3(0, 0, 1); }
        }

        public double X
        {
            get { return mX; }
        }

        public double Y
        {
            get { return mY; }
        }

        public double Z
        {
            get { return mZ; }
        }

        public double Length
        {
            get { return Math.Sqrt(Dot(this)); }
        }

        public double Dot(Vector3 other)
        {
            return mX * other.mX + mY * other.mY + mZ * other.mZ;
        }

        public Vector3 Cross(Vector3 other)
        {
            return new Vector3(mY * other.mZ - mZ * other.mY, mZ * other.mX - mX * other.mZ, mX * other.mY - mY * other.mX);
        }

        public Vector3 Normalised()
        {
            return this * (1 / Length);
        }

        /// <summary>
        /// A unit vector at right angles to this one.
        /// </summary>
        public Vector3 GetAnyPerpendicular()
        {
            Vector3 other = Math.Abs(mX) < Math.Abs(mY) ? new Vector3(1, 0, 0) : new Vector3(0, 1, 0);
            return Cross(other).Normalised();
        }

        /// <summary>
        /// The rotation that turns this direction onto the other.
        /// </summary>
        public Rotation GetRotationTo(Vector3 other)
        {
            Vector3 from = Normalised();
            Vector3 to = other.Normalised();
            Vector3 axis = from.Cross(to);
            double angle = Math.Atan2(axis.Length, from.Dot(to));
            if (axis.Length < 1e-12)
            {
                axis = from.GetAnyPerpendicular();
            }
            return new Rotation(axis.Normalised(), angle);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.mX + b.mX, a.mY + b.mY, a.mZ + b.mZ);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.mX - b.mX, a.mY - b.mY, a.mZ - b.mZ);
        }

        public static Vector3 operator *(Vector3 v, double factor)
        {
            return new Vector3(v.mX * factor, v.mY * factor, v.mZ * factor);
        }

        public static bool operator ==(Vector3 a, Vector3 b)
        {
            return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && a.Equals(b));
        }

        public static bool operator !=(Vector3 a, Vector3 b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            Vector3 other = obj as Vector3;
            return !ReferenceEquals(other, null) && mX == other.mX && mY == other.mY && mZ == other.mZ;
        }

        public override int GetHashCode()
        {
            return mX.GetHashCode() ^ (mY.GetHashCode() * 31) ^ (mZ.GetHashCode() * 961);
        }

        public override string ToString()
        {
            return mX + "," + mY + "," + mZ;
        }
    }

    /// <summary>
    /// Treats vectors whose coordinates all differ by no more than the tolerance as equal.
    /// </summary>
    public class Vector3Comparer : IEqualityComparer<Vector3>
    {
        private readonly double mTolerance;

        public Vector3Comparer(double tolerance)
        {
            mTolerance = tolerance;
        }

        public bool Equals(Vector3 a, Vector3 b)
        {
            return Math.Abs(a.X - b.X) <= mTolerance && Math.Abs(a.Y - b.Y) <= mTolerance && Math.Abs(a.Z - b.Z) <= mTolerance;
        }

        /// <summary>
        /// One bucket for all: vectors equal within a tolerance cannot be told apart by a hash.
        /// </summary>
        public int GetHashCode(Vector3 vector)
        {
            return 0;
        }
    }

    /// <summary>
    /// A rotation by an angle (radians) about a unit axis.
    /// </summary>
    [Serializable]
    public class Rotation
    {
        private readonly Vector3 mAxis;
        private readonly double mAngle;

        public Rotation(Vector3 axis, double angle)
        {
            mAxis = axis;
            mAngle = angle;
        }

        public Matrix3 GetRotationMatrix()
        {
            double c = Math.Cos(mAngle);
            double s = Math.Sin(mAngle);
            double t = 1 - c;
            double x = mAxis.X, y = mAxis.Y, z = mAxis.Z;
            return new Matrix3(new[]
            {
                t * x * x + c, t * x * y - s * z, t * x * z + s * y,
                t * x * y + s * z, t * y * y + c, t * y * z - s * x,
                t * x * z - s * y, t * y * z + s * x, t * z * z + c
            });
        }
    }

    /// <summary>
    /// A 3 x 3 matrix, its values by rows.
    /// </summary>
    [Serializable]
    public class Matrix3
    {
        private readonly double[] mValues = new double[9];

        public Matrix3(double[] values)
        {
            Array.Copy(values, mValues, 9);
        }

        public double this[int row, int column]
        {
            get { return mValues[row * 3 + column]; }
        }
    }

    /// <summary>
    /// A 4 x 4 transform: a 3 x 3 part, a translation and a bottom row of 0, 0, 0, 1. It moves
    /// points written as columns.
    /// </summary>
    [Serializable]
    public class Matrix4
    {
        private readonly double[,] mValues = new double[4, 4];

        /// <summary>
        /// A new identity matrix each time, so a caller may change it.
        /// </summary>
        public static Matrix4 Identity
        {
            get
            {
                Matrix4 identity = new Matrix4();
                for (int i = 0; i < 4; i++)
                {
                    identity.mValues[i, i] = 1;
                }
                return identity;
            }
        }

        public static Matrix4 ScaleMatrix(double scale)
        {
            Matrix4 matrix = Identity;
            for (int i = 0; i < 3; i++)
            {
                matrix.mValues[i, i] = scale;
            }
            return matrix;
        }

        public double this[int row, int column]
        {
            get { return mValues[row, column]; }
        }

        public Matrix3 Matrix3
        {
            get
            {
                double[] values = new double[9];
                for (int i = 0; i < 9; i++)
                {
                    values[i] = mValues[i / 3, i % 3];
                }
                return new Matrix3(values);
            }
            set
            {
                for (int i = 0; i < 9; i++)
                {
                    mValues[i / 3, i % 3] = value[i / 3, i % 3];
                }
            }
        }

        public Vector3 Translation
        {
            get { return new Vector3(mValues[0, 3], mValues[1, 3], mValues[2, 3]); }
            set
            {
                mValues[0, 3] = value.X;
                mValues[1, 3] = value.Y;
                mValues[2, 3] = value.Z;
            }
        }

        public static Matrix4 operator *(Matrix4 a, Matrix4 b)
        {
            Matrix4 product = new Matrix4();
            for (int row = 0; row < 4; row++)
            {
                for (int column = 0; column < 4; column++)
                {
                    for (int k = 0; k < 4; k++)
                    {
                        product.mValues[row, column] += a.mValues[row, k] * b.mValues[k, column];
                    }
                }
            }
            return product;
        }

        /// <summary>
        /// Moves a point: the 3 x 3 part, then the translation.
        /// </summary>
        public static Vector3 operator *(Matrix4 m, Vector3 p)
        {
            double[] result = new double[3];
            for (int row = 0; row < 3; row++)
            {
                result[row] = m.mValues[row, 0] * p.X + m.mValues[row, 1] * p.Y + m.mValues[row, 2] * p.Z + m.mValues[row, 3];
            }
            return new Vector3(result);
        }
    }
}
