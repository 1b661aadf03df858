// Stand-in for the Unity player's loop and its editor's scene data: not part of the engine's API.
// The host's part (example/, tests/) runs frames, names the scenes and sets serialized fields here,
// as the engine and its inspector do.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        #region Fields

        /// <summary>
        /// Builds each scene by its index; Application.LoadLevel runs it.
        /// </summary>
        public static readonly List<Action> Scenes = new List<Action>();

        internal static readonly List<(MonoBehaviour Target, string Method, float Time)> Invokes = new List<(MonoBehaviour Target, string Method, float Time)>();

        #endregion

        #region Functionality

        /// <summary>
        /// Moves game time, calls Update on active, enabled behaviours, then the Invokes now due.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (var component in GameObject.All.SelectMany(g => g.Components).ToList())
            {
                if (component.IsEnabledCalled)
                {
                    component.Send("Update");
                }
            }

            foreach (var due in Invokes.Where(i => i.Time <= Time.time).ToList())
            {
                Invokes.Remove(due);
                if (due.Target != null)
                {
                    due.Target.Send(due.Method);
                }
            }
        }

        /// <summary>
        /// Sets a field that the scene would hold for a script, private ones included.
        /// </summary>
        public static void SetField(Object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

        #endregion
    }
}
