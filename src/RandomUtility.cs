/*
 * Static helpers for random vectors, colors, booleans, strings and picks from collections, all but
 * the string helper built on UnityEngine.Random.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;


public static class RandomUtility
{
    public static Vector3 RandVector3( float scale = 1 )
    {
        return new Vector3( RandomMinusToPositive(), RandomMinusToPositive(), RandomMinusToPositive() ) * scale;
    }

    public static float RandomMinusToPositive( float scale = 1 )
    {
        // Maps Random.value from the 0 to 1 range onto -1 to 1 before scaling, so 0.25 gives -0.5.
        return ( Random.value * 2 - 1 ) * scale;
    }

    public static Color RandColor()
    {
        return new Color( Random.value, Random.value, Random.value );
    }

    public static Color RandColorSolid()
    {
        // Integer Range excludes its max, so each channel is 0 or 1, giving eight colors with full
        // alpha.
        return new Color( UnityEngine.Random.Range( 0, 2 ), UnityEngine.Random.Range( 0, 2 ), UnityEngine.Random.Range( 0, 2 ) );
    }

    public static T Rand<T>( this System.Collections.Generic.IEnumerable<T> collection )
    {
        // Arrays are used as they are; any other sequence is copied once.
        var asArray = collection as T[] ?? collection.ToArray();
        return asArray[ UnityEngine.Random.Range( 0, asArray.Length ) ];
    }

    public static T Rand<T>( this System.Collections.Generic.IEnumerable<T> collection, Func<T, float> chance )
    {
        var collectionArray = collection as T[] ?? collection.ToArray();

        // Empty input returns default(T); a single item is returned without calling chance.
        switch (collectionArray.Length)
        {
            case 0:
                return default(T);

            case 1:
                return collectionArray[0];

            default:
                var sum = 0f;

                foreach (T value in collectionArray)
                    sum += chance(value);

                // Weighted pick: for weights 1 and 3 the sum is 4, and r = 2.5 skips the first
                // item (running total 1) and returns the second (total 4).
                var r = Random.Range(0f, sum);

                sum = 0f;

                foreach (T value in collectionArray)
                {
                    sum += chance(value);
                    if (sum >= r)
                        return value;
                }

                throw new InvalidOperationException("Should not be able to reach here.");
        }
    }

    public static bool RandBool()
    {
        return Random.value > .5f;
    }

    public static string RandomAlphaNumericString( int length = 12 )
    {
        var resultString = String.Empty;

        while ( resultString.Length < length )
        {
            // Each random file name has its dot removed; names are appended until the string is
            // long enough, then it is cut to length, so length 0 gives an empty string.
            resultString += Path.GetRandomFileName().Replace( ".", String.Empty );
        }

        return resultString.Substring( 0, length );
    }
}
