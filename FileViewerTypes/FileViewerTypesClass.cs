/*
 * Defines mutable geometry classes: float vectors with arithmetic, cross and dot products and a
 * 4x4 matrix transform, a vertex with position, normal and bone index, and a triangle holding
 * three vertex indices. All of them are classes, so assigning one shares the instance. In-place
 * methods such as Normalize, Rotate and Translate therefore change it for every holder, while the
 * operators return new vectors. Vertex keeps an unmanaged six-float buffer that its pointer
 * properties refill from the managed fields on each read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FileViewerTypes
{
    /// <summary>
    /// Holds float X/Y and separate int x/y fields; nothing in the class keeps the two pairs in
    /// step.
    /// </summary>
    public class Vector2
    {
        public float X;

        public float Y;

        public int x;

        public int y;
    }

    public class Vector3
    {
        public float X;

        public float Y;

        public float Z;

        public Vector3(float valueX, float valueY, float valueZ)
        {
            X = valueX;
            Y = valueY;
            Z = valueZ;
        }

        public Vector3()
        {
            Z = 0.0f;
            Y = 0.0f;
            X = 0.0f;
        }

        /// <summary>
        /// Returns a fresh instance on each call, so a caller can mutate it without affecting
        /// anyone else.
        /// </summary>
        public static Vector3 Zero()
        {
            return new Vector3(0.0f, 0.0f, 0.0f);
        }

        public static Vector3 operator +(Vector3 lhs, Vector3 rhs)
        {
            return new Vector3(lhs.X + rhs.X, lhs.Y + rhs.Y, lhs.Z + rhs.Z);
        }

        /// <summary>
        /// An ordinary static method carrying the compound-assignment special name; like operator
        /// -, it returns a new vector and leaves lhs unchanged.
        /// </summary>
        [SpecialName]
        public static Vector3 op_SubtractionAssignment(Vector3 lhs, Vector3 rhs)
        {
            return new Vector3(lhs.X - rhs.X, lhs.Y - rhs.Y, lhs.Z - rhs.Z);
        }

        public static Vector3 operator -(Vector3 lhs, Vector3 rhs)
        {
            return new Vector3(lhs.X - rhs.X, lhs.Y - rhs.Y, lhs.Z - rhs.Z);
        }

        /// <summary>
        /// Sums the squares in double before the square root; for example (3,4,0) gives 5.
        /// </summary>
        public static double Magnitude(Vector3 v)
        {
            return Math.Sqrt((double)v.X * v.X + (double)v.Y * v.Y + (double)v.Z * v.Z);
        }

        public double Magnitude()
        {
            return Math.Sqrt((double)X * X + (double)Y * Y + (double)Z * Z);
        }

        /// <summary>
        /// Standard right-handed cross product with the products taken in double, then narrowed to
        /// float; for example (1,0,0) cross (0,1,0) gives (0,0,1).
        /// </summary>
        public Vector3 Cross(Vector3 right)
        {
            return new Vector3((float)((double)Y * right.Z - (double)Z * right.Y), (float)((double)Z * right.X - (double)X * right.Z), (float)((double)X * right.Y - (double)Y * right.X));
        }

        public static Vector3 Cross(Vector3 left, Vector3 right)
        {
            return new Vector3((float)((double)left.Y * right.Z - (double)left.Z * right.Y), (float)((double)left.Z * right.X - (double)left.X * right.Z), (float)((double)left.X * right.Y - (double)left.Y * right.X));
        }

        /// <summary>
        /// Divides the passed vector in place and returns that same instance, so the caller's
        /// vector is changed; (3,4,0) becomes (0.6,0.8,0). A zero vector divides by zero and yields
        /// NaN components.
        /// </summary>
        public static Vector3 Normalize(Vector3 vNormal)
        {
            double magnitude = Magnitude(vNormal);
            vNormal.X = (float)((double)vNormal.X / (float)magnitude);
            vNormal.Y = (float)((double)vNormal.Y / (float)magnitude);
            vNormal.Z = (float)((double)vNormal.Z / (float)magnitude);
            return vNormal;
        }

        /// <summary>
        /// Builds a new vector and leaves vec untouched; a zero scaler gives infinities or NaN
        /// under IEEE float rules.
        /// </summary>
        public static Vector3 DivideVectorByScaler(Vector3 vec, float scaler)
        {
            Vector3 result = new Vector3(0.0f, 0.0f, 0.0f);
            result.X = (float)((double)vec.X / scaler);
            result.Y = (float)((double)vec.Y / scaler);
            result.Z = (float)((double)vec.Z / scaler);
            return result;
        }

        public static Vector3 operator /(Vector3 vec, float scaler)
        {
            Vector3 result = new Vector3(0.0f, 0.0f, 0.0f);
            result.X = (float)((double)vec.X / scaler);
            result.Y = (float)((double)vec.Y / scaler);
            result.Z = (float)((double)vec.Z / scaler);
            return result;
        }

        public static Vector3 operator *(Vector3 lhs, float scaler)
        {
            return new Vector3(lhs.X * scaler, lhs.Y * scaler, lhs.Z * scaler);
        }

        /// <summary>
        /// Vector times vector is the cross product, with the same formula as Cross, not a
        /// component-wise product.
        /// </summary>
        public static Vector3 operator *(Vector3 lhs, Vector3 rhs)
        {
            return new Vector3((float)((double)lhs.Y * rhs.Z - (double)lhs.Z * rhs.Y), (float)((double)lhs.Z * rhs.X - (double)lhs.X * rhs.Z), (float)((double)lhs.X * rhs.Y - (double)lhs.Y * rhs.X));
        }

        /// <summary>
        /// Same result as Dot, accumulated in double; for example (1,2,3) with (4,5,6) gives 32.
        /// </summary>
        public float innerProduct(Vector3 v)
        {
            return (float)((double)X * v.X + (double)Y * v.Y + (double)Z * v.Z);
        }

        public float Dot(Vector3 v)
        {
            return (float)((double)X * v.X + (double)Y * v.Y + (double)Z * v.Z);
        }

        /// <summary>
        /// Reads Matrix as a 4x4 column-major array whose column k sits at offsets 4k to 4k+3. It
        /// applies columns 0 to 2, adds the translation at offsets 12 to 14, and ignores offsets 3,
        /// 7, 11 and 15, so there is no perspective divide; at least 15 doubles must be readable.
        /// For example, an identity matrix with offsets 12 to 14 set to (1,2,3) moves (0,0,0) to
        /// (1,2,3).
        /// </summary>
        public unsafe void Rotate(double* Matrix)
        {
            double newX = X * *Matrix + Y * *(Matrix + 4) + Z * *(Matrix + 8) + *(Matrix + 12);
            double newY = X * *(Matrix + 1) + Y * *(Matrix + 5) + Z * *(Matrix + 9) + *(Matrix + 13);
            double newZ = X * *(Matrix + 2) + Y * *(Matrix + 6) + Z * *(Matrix + 10) + *(Matrix + 14);
            X = (float)newX;
            Y = (float)newY;
            Z = (float)newZ;
        }

        /// <summary>
        /// Adds the offsets in place; (1,1,1) translated by (2,0,-1) becomes (3,1,0).
        /// </summary>
        public void Translate(float x, float y, float z)
        {
            float newX = x;
            float newY = y;
            float newZ = z;
            newX += X;
            newY += Y;
            newZ += Z;
            X = newX;
            Y = newY;
            Z = newZ;
        }
    }

    public class Vector4
    {
        public float X;

        public float Y;

        public float Z;

        public float W;

        public Vector4(float valueX, float valueY, float valueZ, float valueW)
        {
            X = valueX;
            Y = valueY;
            Z = valueZ;
            W = valueW;
        }

        public static Vector4 Zero()
        {
            return new Vector4(0.0f, 0.0f, 0.0f, 0.0f);
        }
    }

    public class Vertex
    {
        public Vector3 position;

        public Vector3 normal;

        public int boneIndex;

        /// <summary>
        /// Starts empty in both constructors; this class never adds to it.
        /// </summary>
        public List<int> triIndices;

        public int m_incident;

        // Native copies of position and normal (x, y, z each) handed to GL as float*; freed with the vertex.
        private readonly IntPtr m_native = Marshal.AllocHGlobal(6 * sizeof(float));

        /// <summary>
        /// Frees the native buffer, so every pointer returned by PosXYZ or Normal is invalid once
        /// the vertex is collected. Callers must keep the vertex reachable while native code reads
        /// those pointers.
        /// </summary>
        ~Vertex()
        {
            Marshal.FreeHGlobal(m_native);
        }

        /// <summary>
        /// Each read copies the current position into floats 0 to 2 and returns the same address,
        /// so a pointer kept from an earlier read shows new values only after another read.
        /// </summary>
        public unsafe float* PosXYZ
        {
            get
            {
                float* p = (float*)m_native;
                p[0] = position.X; p[1] = position.Y; p[2] = position.Z;
                return p;
            }
        }

        /// <summary>
        /// Uses floats 3 to 5 of the shared buffer, so refreshing the normal never overwrites the
        /// position copy.
        /// </summary>
        public unsafe float* Normal
        {
            get
            {
                float* p = (float*)m_native + 3;
                p[0] = normal.X; p[1] = normal.Y; p[2] = normal.Z;
                return p;
            }
        }

        /// <summary>
        /// The normal defaults to (0.5,0.5,0.5), which is not unit length; boneIndex keeps its
        /// default of 0.
        /// </summary>
        public Vertex(float x, float y, float z)
        {
            triIndices = new List<int>();
            position = new Vector3(x, y, z);
            normal = new Vector3(0.5f, 0.5f, 0.5f);
            m_incident = 0;
        }

        /// <summary>
        /// Also places the vertex at (0.5,0.5,0.5) when no coordinates are given.
        /// </summary>
        public Vertex()
        {
            triIndices = new List<int>();
            position = new Vector3(0.5f, 0.5f, 0.5f);
            normal = new Vector3(0.5f, 0.5f, 0.5f);
            m_incident = 0;
            boneIndex = 0;
        }

        /// <summary>
        /// Wraps the public boneIndex field, so writes through either path are seen by both.
        /// </summary>
        public int BoneIndex
        {
            get
            {
                return boneIndex;
            }
            set
            {
                boneIndex = value;
            }
        }
    }

    /// <summary>
    /// The constructor creates only VertexIndices; Normals, TextureCoordinates and Normal stay null
    /// until assigned.
    /// </summary>
    public class Triangle
    {
        public List<int> VertexIndices;

        public List<Vertex> Normals;

        public List<Vector2> TextureCoordinates;

        public Vector3 Normal;

        public Triangle(int a, int b, int c)
        {
            VertexIndices = new List<int>();
            VertexIndices.Add(a);
            VertexIndices.Add(b);
            VertexIndices.Add(c);
        }
    }
}
