using System.Linq;
using UnityEngine;
 
 
    /// <summary>
    /// Extensions that allow you to easily return interfaces on gameobjects without having to manuall search through all of the components
    /// </summary>
    /// <remarks>
    /// Updated to C# 3.5 with LINQ
    /// <remarks />
    /// </summary>
    public static class GameObjectExtensions
    {
        /// <summary>
        /// Returns all interfaces spedcified on the game object
        /// </summary>
        /// <typeparam name="T">T must me an interface!</typeparam>
        /// <param name="gObj">The game object that contains components which use specified interface</param>
        /// <returns>All interfaces specified that are present on the gameobject</returns>
        public static T[] GetInterfaces<T>(this GameObject gObj)
        {
            // C# has no generic constraint for interfaces, so this is checked at run time and any
            // other type throws.
            if (!typeof(T).IsInterface)
                throw new System.SystemException("Specified type is not an interface!");

            // Only MonoBehaviour components are searched, so built-in components never match.
            var mObjs = gObj.GetComponents<MonoBehaviour>();

            // GetInterfaces includes inherited interfaces, so a component matches if any base
            // class implements T. The cast goes through object because T is unconstrained. No
            // match gives an empty array.
            return (from a in mObjs
                    where a.GetType().GetInterfaces().Any(k => k == typeof(T))
                    select (T)(object)a).ToArray();
        }

        /// <summary>
        /// Returns the first interface of type T on the gameobject
        /// </summary>
        /// <typeparam name="T">T must be an interface!</typeparam>
        /// <param name="gObj">GameObject containing interface components</param>
        /// <returns>First interface found on gObj</returns>
        public static T GetInterface<T>(this GameObject gObj)
        {
            if (!typeof(T).IsInterface)
                throw new System.SystemException("Specified type is not an interface!");

            // Null when no component implements T.
            return GetInterfaces<T>(gObj).FirstOrDefault();
        }

        /// <summary>
        /// Same as GetInterface, but also searches children. Returns null when nothing matches.
        /// </summary>
        public static T GetInterfaceInChildren<T>(this GameObject gObj)
        {
            if (!typeof(T).IsInterface)
                throw new System.SystemException("Specified type is not an interface!");

            return GetInterfacesInChildren<T>(gObj).FirstOrDefault();
        }

        public static T[] GetInterfacesInChildren<T>(this GameObject gObj)
        {
            if (!typeof(T).IsInterface)
                throw new System.SystemException("Specified type is not an interface!");

            // GetComponentsInChildren includes gObj itself and, by default, skips inactive
            // children.
            var mObjs = gObj.GetComponentsInChildren<MonoBehaviour>();

            return (from a in mObjs
                    where a.GetType().GetInterfaces().Any(k => k == typeof(T))
                    select (T)(object)a).ToArray();
        }
    }
