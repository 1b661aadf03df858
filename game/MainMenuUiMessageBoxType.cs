/// <summary>
/// Message shows an okay button; MessageChoose shows okay and cancel.
/// </summary>
public enum MainMenuUiMessageBoxType
{
	Message,
	MessageChoose
}
