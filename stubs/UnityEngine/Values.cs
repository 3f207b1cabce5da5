// Stand-in for the Unity engine: its value types, attributes and static services, written from what src/ calls.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2( float x, float y )
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2();
        public static implicit operator Vector3( Vector2 v ) => new Vector3( v.x, v.y, 0 );
        public static implicit operator Vector2( Vector3 v ) => new Vector2( v.x, v.y );
        public static Vector2 operator +( Vector2 a, Vector2 b ) => new Vector2( a.x + b.x, a.y + b.y );
        public static Vector2 operator -( Vector2 a, Vector2 b ) => new Vector2( a.x - b.x, a.y - b.y );
        public static Vector2 operator *( Vector2 a, float f ) => new Vector2( a.x * f, a.y * f );
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3( float x, float y, float z )
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3();
        public static Vector3 operator +( Vector3 a, Vector3 b ) => new Vector3( a.x + b.x, a.y + b.y, a.z + b.z );
        public static Vector3 operator -( Vector3 a, Vector3 b ) => new Vector3( a.x - b.x, a.y - b.y, a.z - b.z );
        public static Vector3 operator *( Vector3 a, float f ) => new Vector3( a.x * f, a.y * f, a.z * f );
        /// <summary>
        /// Prints only x and y, rounded to one decimal, so the listing shows "(150, -100)"; Unity's
        /// Vector3.ToString includes z as well.
        /// </summary>
        public override string ToString() => $"({x:0.#}, {y:0.#})";
    }

    public struct Quaternion
    {
        internal Vector3 m_euler;

        public static Quaternion Euler( float x, float y, float z ) => new Quaternion { m_euler = new Vector3( x, y, z ) };
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color( float r, float g, float b, float a = 1 )
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color green => new Color( 0, 1, 0 );
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect( float x, float y, float width, float height )
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float xMin => x;
        public float xMax => x + width;
        public float yMin => y;
        public float yMax => y + height;
    }

    public static class Mathf
    {
        public static float Clamp( float value, float min, float max ) => Math.Max( min, Math.Min( max, value ) );
        public static float Min( float a, float b ) => Math.Min( a, b );
        public static float Max( float a, float b ) => Math.Max( a, b );
        public static float Abs( float f ) => Math.Abs( f );
        public static int FloorToInt( float f ) => (int)Math.Floor( f );
        public static float InverseLerp( float a, float b, float value ) => a == b ? 0 : Clamp( ( value - a ) / ( b - a ), 0, 1 );
    }

    public static class Random
    {
        static System.Random s_random = new System.Random();

        /// <summary>The max is left out.</summary>
        public static int Range( int min, int max ) => s_random.Next( min, max );
        public static float Range( float min, float max ) => min + value * ( max - min );
        /// <summary>
        /// NextDouble never returns 1, so value and the float Range overload here never reach their
        /// max; in Unity both are inclusive of 1 and of max.
        /// </summary>
        public static float value => (float)s_random.NextDouble();
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Space,
        UpArrow,
        DownArrow
    }

    public static class Input
    {
        public static bool GetKey( KeyCode key ) => Host.s_keys.Contains( key );
        public static bool anyKeyDown => Host.s_keys.Except( Host.s_lastKeys ).Any();
    }

    public static class Debug
    {
        /// <summary>
        /// Fixed to true here; Unity returns false in non-development player builds.
        /// </summary>
        public static bool isDebugBuild => true;
        public static void Log( object message ) => Console.WriteLine( message );
    }

    public static class Application
    {
        /// <summary>Loads the scene at the end of the frame.</summary>
        public static void LoadLevel( string name ) => Host.s_levelToLoad = name;
    }

    public static class Gizmos
    {
        public static Color color;

        /// <summary>Nothing is drawn.</summary>
        public static void DrawSphere( Vector3 center, float radius )
        {
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class TooltipAttribute : Attribute
    {
        /// <summary>
        /// The tooltip text is dropped; Unity keeps it in the attribute's tooltip field.
        /// </summary>
        public TooltipAttribute( string tooltip )
        {
        }
    }

    public class MultilineAttribute : Attribute
    {
        public MultilineAttribute( int lines = 3 )
        {
        }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute( float height )
        {
        }
    }
}
