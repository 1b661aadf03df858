using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu's message box: a panel with a header, a message, an okay button and, for
/// MessageChoose, a cancel button. The scene wires the buttons to OnOkayClick and OnCancelClick.
/// </summary>
public class MainMenuUiMessageBox : MonoBehaviour
{
	#region Fields

	[SerializeField]
	private GameObject _panel;

	[SerializeField]
	private Text _headerText;

	[SerializeField]
	private Text _messageText;

	[SerializeField]
	private GameObject _cancelButton;

	private Action _onOkay;
	private bool _hideOnOkay;

	#endregion

	#region Functionality

	public void ShowMessageBox(string header, string message, MainMenuUiMessageBoxType type, Action onOkay, bool hideOnOkay)
	{
		_headerText.text = header;
		_messageText.text = message;
		_cancelButton.SetActive(type == MainMenuUiMessageBoxType.MessageChoose);
		_onOkay = onOkay;
		_hideOnOkay = hideOnOkay;
		_panel.SetActive(true);
	}

	public void OnOkayClick()
	{
		if (_hideOnOkay)
		{
			_panel.SetActive(false);
		}

		if (_onOkay != null)
		{
			_onOkay();
		}
	}

	public void OnCancelClick()
	{
		_panel.SetActive(false);
	}

	#endregion
}
