/*
 * Value record of one log message: its text, its stack trace (empty for direct console logs) and
 * Unity's log type.
 */
using UnityEngine;

namespace CaltaTix.Legion.LegionConsole
{
    [System.Serializable]
    public struct Log
    {
        #region Fields

		public string LogText;
		public string StackTrace;
		public LogType LogType;

        #endregion

        #region Functionality

		public Log(string logText, string stackTrace, LogType logType)
		{
			LogText = logText;
			StackTrace = stackTrace;
			LogType = logType;
		}

	    #endregion
    }
}
