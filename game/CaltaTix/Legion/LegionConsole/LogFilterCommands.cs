/*
 * Each of the five commands takes one bool and does nothing but assign it to the matching static
 * property of Console, one property per captured message type. The methods are static and keep no
 * state of their own.
 */
namespace CaltaTix.Legion.LegionConsole
{
    /// <summary>
    /// Commands that choose which types of captured message reach the console, e.g. "warning true".
    /// </summary>
    public class LogFilterCommands : Commands
    {
        #region Functionality

        [Command]
        public static void Assert(bool isEnabled)
        {
            Console.IsAssertEnabled = isEnabled;
        }

        [Command]
        public static void Error(bool isEnabled)
        {
            Console.IsErrorEnabled = isEnabled;
        }

        [Command]
        public static void Exception(bool isEnabled)
        {
            Console.IsExceptionEnabled = isEnabled;
        }

        [Command]
        public static void Warning(bool isEnabled)
        {
            Console.IsWarningEnabled = isEnabled;
        }

        [Command]
        public static void Log(bool isEnabled)
        {
            Console.IsLogEnabled = isEnabled;
        }

        #endregion
    }
}
