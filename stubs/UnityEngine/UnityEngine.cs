// Stand-in for the Unity engine, which can't run here: only the members that the scripts in src/
// call, plus the host's part (Engine.Frame) that the engine plays itself.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base class of the scripts' components.
    /// </summary>
    public class MonoBehaviour
    {
    }

    /// <summary>
    /// Marks a field that the Inspector does not show.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public enum SendMessageOptions
    {
        DontRequireReceiver
    }

    /// <summary>
    /// Key codes, numbered as the engine numbers them: the lower-case letter's character code.
    /// </summary>
    public enum KeyCode
    {
        A = 'a', D = 'd', E = 'e', P = 'p', R = 'r'
    }

    /// <summary>
    /// An object of the scene, holding its components.
    /// </summary>
    public class GameObject
    {
        private readonly List<MonoBehaviour> components = new List<MonoBehaviour>();

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T();
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Calls the method of that name, private ones too, on each component, passing value where
        /// the method takes one parameter; nothing happens when no component has such a method.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (MonoBehaviour component in components)
            {
                foreach (MethodInfo method in component.GetType().GetMethods(flags))
                {
                    int count = method.GetParameters().Length;
                    if (method.Name == methodName && count <= 1)
                        method.Invoke(component, count == 0 ? null : new[] { value });
                }
            }
        }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>
        /// True only in the frame in which the key went down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }

    public static class Time
    {
        /// <summary>
        /// The seconds that the played frames have advanced it by.
        /// </summary>
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// The host's part: plays one frame.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Sets the keys that went down in this frame, advances Time.time by step, then calls Update
        /// on each component of the given objects that has one.
        /// </summary>
        public static void Frame(float step, IEnumerable<KeyCode> keys, params GameObject[] objects)
        {
            Input.keysDown.Clear();
            Input.keysDown.UnionWith(keys);
            Time.time += step;
            foreach (GameObject gameObject in objects)
                gameObject.SendMessage("Update", null, SendMessageOptions.DontRequireReceiver);
        }
    }
}
