/*
 * Runs one persistent in-game log console that captures Unity log messages, lists them as
 * scrolling UI entries, pops errors up briefly in a short console and executes typed commands.
 * Logs from the Unity callback or from direct Log calls are queued in a bounded list. Update moves
 * them on screen one per frame, and only while the full console is open. Commands are found once
 * by reflection in Awake and keyed by lowercased name. ExecuteCommand splits the input, converts
 * the arguments to string, int or bool and invokes the match. The static filter properties act on
 * the first instance, so its Awake must have run.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace CaltaTix.Legion.LegionConsole
{
	public class Console : MonoBehaviour 
	{
		#region Fields

		/// <summary>
		/// Cap for both the pending queue and the count of on-screen entries; past it the oldest is
		/// dropped.
		/// </summary>
		[SerializeField] private int _maxLogCount = 512;

        [SerializeField] private References _references;

        [SerializeField] private bool _isAssertEnabled;
	    [SerializeField] private bool _isErrorEnabled = true;
        [SerializeField] private bool _isExceptionEnabled = true;
	    [SerializeField] private bool _isWarningEnabled;
        [SerializeField] private bool _isLogEnabled = true;

        [SerializeField] private int _hideShortConsoleSeconds = 5;

        /// <summary>
        /// The first Console to wake; later copies destroy themselves, and the static properties
        /// read and write this one.
        /// </summary>
        private static Console _instance;
		/// <summary>
		/// Logs waiting to be shown, oldest first; Update moves them into _log.
		/// </summary>
		private readonly List<Log> _logList = new List<Log>();
		/// <summary>
		/// On-screen entries in display order, oldest first.
		/// </summary>
		private readonly List<ConsoleElement> _log = new List<ConsoleElement>();
	    private readonly Dictionary<string, ConsoleCommand> _commands = new Dictionary<string, ConsoleCommand>();
		#endregion

        #region Properties
		
        public static bool IsAssertEnabled
	    {
            get { return _instance._isAssertEnabled; }
            set { _instance._isAssertEnabled = value; }
	    }

        public static bool IsErrorEnabled
        {
            get { return _instance._isErrorEnabled; }
            set { _instance._isErrorEnabled = value; }
        }

        public static bool IsExceptionEnabled
        {
            get { return _instance._isExceptionEnabled; }
            set { _instance._isExceptionEnabled = value; }
        }

        public static bool IsWarningEnabled
        {
            get { return _instance._isWarningEnabled; }
            set { _instance._isWarningEnabled = value; }
        }
	    
        public static bool IsLogEnabled
        {
            get { return _instance._isLogEnabled; }
            set { _instance._isLogEnabled = value; }
        }

        /// <summary>
        /// Opening the full console also hides the short console, and the Utilities GUI flag is set
        /// to the opposite of the console state; assigning the current state again changes nothing.
        /// </summary>
        public bool IsConsoleEnabled
        {
            get { return _references.ConsoleRoot.gameObject.activeSelf; }
            set
            {
                if (_references.ConsoleRoot.gameObject.activeSelf == value)
                {
                    return;
                }

                _references.ConsoleRoot.gameObject.SetActive(value);

                if (value)
                {
                    IsShortConsoleEnabled = false;
                }

                Utilities.IsGuiEnabled = !value;
            }
        }

        /// <summary>
        /// Cannot be turned on while the full console is open, so errors logged then raise no
        /// popup; turning it off always goes through.
        /// </summary>
        public bool IsShortConsoleEnabled
        {
            get { return _references.ShortConsoleRoot.gameObject.activeSelf; }
            set
            {
                if (IsConsoleEnabled && value)
                {
                    return;
                }

                if (_references.ShortConsoleRoot.gameObject.activeSelf == value)
                {
                    return;
                }

                _references.ShortConsoleRoot.gameObject.SetActive(value);
            }
        }

        #endregion

        #region MonoBehaviour

        private void Awake()
		{
			if (_instance == null)
			{
                _instance = this;
				DontDestroyOnLoad(gameObject);
			}
			else
			{
				Destroy(gameObject);
				return;
			}

            // References are resolved before the roots are toggled below, since both properties
            // dereference them; if ConsoleRoot is already inactive, the false assignment returns
            // early and leaves the GUI flag alone.
            ValidateReferences();

			IsConsoleEnabled = false;
            IsShortConsoleEnabled = false;

            GenerateCommands();
		}

		private void OnEnable()
		{
			// Registered per enable, so log messages arriving while this object is disabled are
			// not captured; a copy that destroys itself in Awake leaves the callback alone.
			if (_instance == this)
			{
				Application.RegisterLogCallback(LogHandler);
			}
		}

		private void OnDisable()
		{
			if (_instance == this)
			{
				Application.RegisterLogCallback(null);
			}
		}

		private void Update()
		{
            // Only one queued log becomes a UI element per frame, and none while the console is
            // closed, so a backlog of 100 logs takes 100 frames to appear after opening.
            if (IsConsoleEnabled && _logList.Count > 0)
			{
				var item = _logList[0];
				AddVisualLog(item);
				_logList.RemoveAt(0);
			}
		}

		#endregion

		#region Functionality

		private void AddVisualLog(Log log)
		{
			// Read before the new element changes the content height; 0 is the bottom in
			// normalized coordinates.
			var position = _references.ScrollRect.verticalNormalizedPosition;
			// With the default cap of 512, the 513th entry first destroys the oldest, so the count
			// stays at 512.
			if (_log.Count >= _maxLogCount)
			{
				Destroy(_log[0].gameObject);
				_log.RemoveAt(0);
			}

			// The template is kept inactive, so each clone is filled in and parented under Content
			// before being activated.
			var element = (ConsoleElement)Instantiate(_references.ElementTemplate);
			element.SetLogInfo(log);
			element.transform.SetParent(_references.Content);
			element.transform.localScale = Vector3.one;
			element.gameObject.SetActive(true);
			_log.Add(element);

		    var rect = (RectTransform)_references.ScrollRect.transform;
			// Follows new output only if the view was near the bottom (position 0.2 or less) or
			// the content still fits the viewport; otherwise someone reading older lines keeps
			// their place.
			if (position <= 0.2f || _references.ScrollRect.content.sizeDelta.y <= rect.sizeDelta.y)
			    ScrollDown();
		}

        public void ExecuteCommand(InputField inputField)
		{
            var text = inputField.text;
            // Line breaks are removed before parsing, and the field is cleared even when the
            // command fails.
            ExecuteCommand(text.Replace("\r", string.Empty).Replace("\n", string.Empty));
    		inputField.text = string.Empty;
		}
 
        public void ExecuteCommand(string command)
        {
            // Lowercasing covers the whole line, so names match the lowercased keys from
            // GenerateCommands and string arguments also arrive lowercased.
            command = command.Trim().ToLower();

            if (string.IsNullOrEmpty(command))
            {
                return;
            }

            // Split on single spaces: two spaces in a row give an empty argument that still
            // counts, and quotes do not group words.
            var newCommand = command.Split(' ');
            if (newCommand.Length <= 0)
            {
                Log("Syntax error", LogType.Error);
                return;
            }

            var commandName = newCommand[0];
	        if (!_commands.ContainsKey(commandName))
            {
                Log("\"" + command + "\" is unknown command", LogType.Error);
                return;
            }

            // A known command is echoed to the log before its arguments are checked.
            Log(command, LogType.Log);

            newCommand = newCommand.Skip(1).ToArray();

            var parameters = new object[newCommand.Length];
	        var methodParameters = _commands[commandName].MethodInfo.GetParameters();

	        var commandHelp = string.Empty;

	        var commandInvalid = false;
            // Each argument is converted to its parameter type; string, int and bool are the only
            // supported types and anything else marks the command invalid, a syntax error.
            for (var i = 0; i < methodParameters.Length; ++i)
            {
                var methodParameter = methodParameters[i];
                var methodType = methodParameter.ParameterType;

	            // A missing argument marks the command invalid, but help text is still built for
	            // every parameter: a method with one int parameter called as "name 5" gets
	            // parameters[0] = 5, while "name" alone logs Syntax error and the help line with
	            // the parameter name.
	            if (parameters.Length > i)
	            {
	                try
	                {
	                    if (methodType == typeof (string))
	                    {
	                        // Only surrounding quote characters are trimmed; a token never
	                        // contains a space.
	                        parameters[i] = newCommand[i].Trim('"');
	                    }
	                    else if (methodType == typeof (int))
	                    {
	                        parameters[i] = int.Parse(newCommand[i]);
	                    }
	                    else if (methodType == typeof (bool))
	                    {
	                        parameters[i] = bool.Parse(newCommand[i]);
	                    }
	                    else
	                    {
	                        commandInvalid = true;
	                    }
	                }
	                catch (Exception)
	                {
	                    // A parse failure, such as "abc" for an int, marks the command invalid
	                    // instead of escaping.
	                    commandInvalid = true;
	                }
	            }
	            else
	            {
	                commandInvalid = true;
	            }

	            if (methodParameter.ParameterType == typeof(string))
	            {
	                commandHelp += "\"" + methodParameter.Name + "\" ";
	            }
	            else
	            {
	                commandHelp += methodParameter.Name + " ";
	            }
	        }

	        // The length check catches extra arguments, which the loop never visits: two tokens
	        // for a one-parameter method fail here.
	        if (methodParameters.Length != parameters.Length || commandInvalid)
	        {
                Log("Syntax error", LogType.Error);
                Log("Command help:\r\n" + commandName + " " + commandHelp, LogType.Log);
	            return;
	        }

	        // An exception thrown by the command method is not caught here.
	        _commands[commandName].Invoke(parameters);
        }

        public void Log(string text, LogType type = LogType.Log)
		{
			// Direct logs carry an empty stack trace and skip CheckLogFilter, which only guards
			// the Unity callback.
			Log(new Log(text, string.Empty, type));
		}
		   
		public void Log(Log log)
		{
            // Errors and exceptions request the short-console popup straight away, before the
            // entry is queued.
            if (log.LogType == LogType.Error || log.LogType == LogType.Exception)
                ShowShortConsole(log.LogText + "\r\n" + log.StackTrace);

		    // A full queue drops its oldest unshown log, so with the console closed only the
		    // latest _maxLogCount entries survive.
		    if (_logList.Count >= _maxLogCount)
			{
				_logList.RemoveAt(0);
			}

			_logList.Add(log);
		}
	 
		public void ShowConsole()
		{
			IsConsoleEnabled = true;
		}

		public void HideConsole()
		{
			IsConsoleEnabled = false;
		}

		public void Clear()
		{
			// Only on-screen entries are removed; logs still queued in _logList appear afterwards.
			foreach (var log in _log)
			{
				Destroy(log.gameObject);
			}

			_log.Clear();
		}

		private void LogHandler(string logString, string stackTrace, LogType type)
		{
            if (!CheckLogFilter(type))
            {
                return;
            }

			Log(new Log(logString, stackTrace, type));
		}

        private void ShowShortConsole(string text)
        {
            _references.ErrorText.text = text;
            IsShortConsoleEnabled = true;
            // Restarting the timer gives the newest error the full _hideShortConsoleSeconds;
            // Invoke finds HideShortConsole by name, so renaming that method stops the auto-hide.
            CancelInvoke("HideShortConsole");
            Invoke("HideShortConsole", _hideShortConsoleSeconds);
        }

        public void HideShortConsole()
        {
            IsShortConsoleEnabled = false;
        }
     
        private void GenerateCommands()
        {
            // Each non-abstract Commands subclass is created through Activator, which needs a
            // public parameterless constructor; only its public static methods with a Command
            // attribute are registered.
            var commandInstances = typeof (Commands).Assembly.GetTypes()
                .Where(t => t.IsSubclassOf(typeof(Commands)) && !t.IsAbstract)
                .Select(t => (Commands)Activator.CreateInstance(t));

            foreach (var command in commandInstances)
            {
                var methodInfos = command.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static);

				foreach(var methodInfo in methodInfos)
                {
					var attributes = (Command[])methodInfo.GetCustomAttributes(typeof(Command), true);
					if (attributes.Length > 0)
					{
						// Two commands whose names match when lowercased make Dictionary.Add
						// throw, stopping registration inside Awake.
						_commands.Add(methodInfo.Name.ToLower(), new ConsoleCommand(methodInfo, command, attributes[0].LevelAccess));
					}
                }
            }
        }

	    /// <summary>
	    /// Each log type passes unless its own flag is off; types not listed here always pass.
	    /// </summary>
	    private bool CheckLogFilter(LogType logType)
	    {
            if (logType == LogType.Assert && !_isAssertEnabled)
            {
                return false;
            }

	        if (logType == LogType.Error && !_isErrorEnabled)
	        {
	            return false;
	        }

            if (logType == LogType.Exception && !_isExceptionEnabled)
            {
                return false;
            }

            if (logType == LogType.Warning && !_isWarningEnabled)
            {
                return false;
            }

	        if (logType == LogType.Log && !_isLogEnabled)
	        {
	            return false;
	        }

	        return true;
	    }

        private void ValidateReferences()
        {
            // Unassigned references fall back to a fixed hierarchy: child 0 is the console root,
            // child 1 the short console root, and Content sits at ConsolePanel/ScrollView/Content.
            if (_references.ConsoleRoot == null)
            {
                _references.ConsoleRoot = (RectTransform)transform.GetChild(0);
            }

            if (_references.ElementTemplate == null)
            {
                _references.ElementTemplate = GetComponentInChildren<ConsoleElement>();
            }

            if (_references.Content == null)
            {
                _references.Content = (RectTransform)transform.FindChild("ConsolePanel/ScrollView/Content");
            }

            if (_references.ScrollRect == null)
            {
                _references.ScrollRect = GetComponentInChildren<ScrollRect>();
            }


            if (_references.ShortConsoleRoot == null)
            {
                _references.ShortConsoleRoot = (RectTransform)transform.GetChild(1);
            }

            if (_references.ErrorText == null)
            {
                _references.ErrorText = _references.ShortConsoleRoot.GetComponentInChildren<Text>();
            }

            // Hiding the template keeps it from showing as an entry; AddVisualLog activates each
            // clone.
            _references.ElementTemplate.gameObject.SetActive(false);
        }

        private void ScrollDown()
        {
            // The first forced update lays out the new entry so the content height includes it
            // before the position is set to the bottom; the second refreshes the canvas at that
            // position.
            Canvas.ForceUpdateCanvases();
            _references.ScrollRect.verticalNormalizedPosition = 0;
            Canvas.ForceUpdateCanvases();
        }

	    #endregion
	}
}
