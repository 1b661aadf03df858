using UnityEngine;

namespace CaltaTix.Legion
{
    /// <summary>
    /// Game-wide state and helpers.
    /// </summary>
    public static class Utilities
    {
        #region Properties

        /// <summary>
        /// Whether the game GUI is shown: on at start, off while the console is open.
        /// </summary>
        public static bool IsGuiEnabled { get; set; } = true;

        #endregion

        #region Functionality

        /// <summary>
        /// Reloads the first scene; objects given to DontDestroyOnLoad stay.
        /// </summary>
        public static void ReloadApplication()
        {
            Application.LoadLevel(0);
        }

        #endregion
    }
}
