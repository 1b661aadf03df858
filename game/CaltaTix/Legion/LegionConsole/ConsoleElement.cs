/*
 * Displays one log entry in the console list: text cut to 100 characters and coloured by log type,
 * with a toggle that expands it to show the stack trace and reveals a copy button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CaltaTix.Legion.LegionConsole
{
	public class ConsoleElement : MonoBehaviour
	{
		#region Fields

		[SerializeField]
		private Text _logText;

		[SerializeField]
		private Button _copyButton;

		private Toggle _toggle;
		private Log _log;

		#endregion

		#region MonoBehaviour

		private void Awake()
		{
			if (_logText == null)
			{
				_logText = GetComponentInChildren<Text>();	
			}

			_toggle = GetComponent<Toggle>();
		}

		#endregion

		#region Functionality

		public void SetLogInfo(Log log)
		{
			SetText(log.LogText);
			// _log must be set before CalculateColor reads its type.
			_log = log;
			CalculateColor();
		}

		private void SetText(string text)
		{
			// A 150-character message shows its first 100 characters plus "...", 103 in all.
			if (text.Length > 100)
			{
				_logText.text = text.Substring(0, 100) + "...";
			}
			else
			{
				_logText.text = text;
			}
		}

		private void CalculateColor()
		{
			switch (_log.LogType)
			{
				case LogType.Log:
					_logText.color = Color.white;
					break;
				case LogType.Warning:
					_logText.color = Color.yellow;
					break;
				case LogType.Error:
				case LogType.Assert:
				case LogType.Exception:
					_logText.color = Color.red;
					break;
			}
		}

	    public void OnValueChanged()
	    {
	        _copyButton.gameObject.SetActive(_toggle.isOn);

            // Entries without a stack trace, such as those from Console.Log(string), stay
            // truncated even when expanded; the copy button still follows the toggle.
            if (string.IsNullOrEmpty(_log.StackTrace))
            {
                return;
            }

            if (_toggle != null && _toggle.isOn)
            {
                _logText.text = _log.LogText + "\r\n" + _log.StackTrace;
            }
            else
            {
                SetText(_log.LogText);
            }
	    }

	    public void CopyText()
	    {
	        // Copies the full text and stack trace, not the shortened display.
	        UniClipboard.SetText(_log.LogText + "\r\n" + _log.StackTrace);
	    }

		#endregion
	}
}
