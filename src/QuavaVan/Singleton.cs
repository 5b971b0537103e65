/*
 * Holds one static instance per type T. Create builds it through Activator with nonPublic set to
 * true, so private constructors work. Instance is null before Create and after Destroy.
 */
using System;
using UnityEngine;

namespace QuavaVan
{
    public static class Singleton<T> where T :class
    {
        private static T _instance;

        public static T Instance {
            get {
                return _instance;
            }
        }

        public static void Create() {

            _instance = (T)Activator.CreateInstance(typeof(T), true);
        }


        static Singleton() {
        }


        public static void Destroy() {
            _instance = null;
        }
    }
}
