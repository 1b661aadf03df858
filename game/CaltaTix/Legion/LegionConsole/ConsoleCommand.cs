/*
 * Pairs a registered command method with the Commands instance it was found on and its access
 * level, and calls the method with arguments already converted.
 */
using System.Reflection;

namespace CaltaTix.Legion.LegionConsole
{
    class ConsoleCommand
    {
        #region Properties

		public MethodInfo MethodInfo { get; private set; }
		
		public Commands Command { get; private set;	}

		public int LevelAccess { get; private set; }

		#endregion

        #region Functionality

        public ConsoleCommand(MethodInfo methodInfo, Commands command, int levelAccess)
		{
			MethodInfo = methodInfo;
			Command = command;
			LevelAccess = levelAccess;
		}

		/// <summary>
		/// For a static method, MethodInfo.Invoke ignores the Command instance.
		/// </summary>
		public void Invoke(object[] parameters)
		{
			MethodInfo.Invoke(Command, parameters);
		}
        #endregion
    }
}
