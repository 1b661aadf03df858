using System;

namespace CaltaTix.Legion
{
    /// <summary>
    /// The game's model: its settings, and the event raised when new game data has been applied.
    /// </summary>
    public class CoreModel
    {
        #region Properties

        public event Action DataUpdated;

        public GameSettings GameSettings { get; } = new GameSettings();

        #endregion

        #region Functionality

        /// <summary>
        /// Called once new game data has been applied; raises DataUpdated.
        /// </summary>
        public void NotifyDataUpdated()
        {
            if (DataUpdated != null)
            {
                DataUpdated();
            }
        }

        #endregion
    }
}
