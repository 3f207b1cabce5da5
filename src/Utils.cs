/*
 * Helpers for random array picks, hex colour text and Vector2-to-Vector3.
 */
using UnityEngine;

public static class Utils
{
    public static T GetRandomArrayValue< T >( T[] array )
    {
        // Random.Range's int form excludes its top, so the index runs from 0 to Length - 1; an
        // empty array throws.
        return array[ Random.Range( 0, array.Length ) ];
    }

    /// <summary>
    /// Pure red gives "FF0000", with no "#" in front.
    /// </summary>
    public static string ToHexStringRGB( this Color colour )
    {
        return ToHexByte( colour.r ) + ToHexByte( colour.g ) + ToHexByte( colour.b );
    }

    public static Vector3 WithZ( this Vector2 vector, float z )
    {
        return new Vector3( vector.x, vector.y, z );
    }

    private static string ToHexByte( float channel )
    {
        // Rounds to nearest: 0.5 gives 128, written 80.
        return Mathf.FloorToInt( Mathf.Clamp( channel, 0, 1 ) * 255 + 0.5f ).ToString( "X2" );
    }
}
