/*
 * Method attribute that marks a method for Console to register as a command, storing an access
 * level that defaults to zero.
 */
using System;

namespace CaltaTix.Legion.LegionConsole
{
    [AttributeUsage(AttributeTargets.Method)]
	public class Command : Attribute
    {
        #region Fields

		private readonly int _levelAccess;

        #endregion

        #region Properties

		public int LevelAccess
		{
			get { return _levelAccess; }
		}

        #endregion

        #region Functionality

		public Command(int levelAccess = 0)
		{
			_levelAccess = levelAccess;
		}

        #endregion
    }
}
