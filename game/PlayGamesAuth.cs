/*
 * Handles Google Play Games sign-in and sign-out from the main menu, showing the button that
 * matches the current authentication when enabled. Sign-in requests a server auth code after
 * success and reloads the application once the code arrives. Sign-out asks for confirmation first,
 * then signs out and reloads.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.OurUtils;
using I2.Loc;
using CaltaTix.Legion;

public class PlayGamesAuth : MonoBehaviour
{
	#region Fields

	[SerializeField]
	private GameObject _signInButton;
	
	[SerializeField]
	private GameObject _signOutButton;

    private MainMenuUiMessageBox _message;

	#endregion

	#region MonoBehaviour

	private void Awake()
	{
		// SignOut relies on a MainMenuUiMessageBox being in the scene when this wakes.
		_message = FindObjectOfType<MainMenuUiMessageBox>();
	}

	private void OnEnable()
	{
		_signInButton.SetActive(!Social.localUser.authenticated);
		_signOutButton.SetActive(Social.localUser.authenticated);
	}
	#endregion

	#region Functionality

	public void SignIn()
	{
		Social.localUser.Authenticate(OnProcessAuthentication);
	}

	public void SignOut()
	{
	    _message.ShowMessageBox(ScriptLocalization.Get("LeaveGoogleAccountHeader", false),
	        ScriptLocalization.Get("LeaveGoogleAccountMessage", false),
	        MainMenuUiMessageBoxType.MessageChoose, OnSignOutClickOkay, true);
	}

	private void OnProcessAuthentication(bool success)
	{
		// A failed sign-in does nothing and leaves the buttons as they were.
		if (success)
		{
			PlayerPrefs.SetInt("play_games_canceled", 0);
			PlayGamesPlatform.Instance.GetServerAuthCode(OnTokenLoaded);
		}
	}

	private void OnTokenLoaded(CommonStatusCodes commonStatusCodes, string token)
	{
		// PlayerPrefs and the reload are Unity calls, so they run on the game thread; any status
		// other than Success or SuccessCached is ignored.
		PlayGamesHelperObject.RunOnGameThread(() =>
		{
		    if (commonStatusCodes == CommonStatusCodes.Success || commonStatusCodes == CommonStatusCodes.SuccessCached)
		    {
		        PlayerPrefs.SetInt("play_games_canceled", 0);
                Utilities.ReloadApplication();
		    }
		});
	}

    private void OnSignOutClickOkay()
    {
        PlayGamesPlatform.Instance.SignOut();
        // The cancel flag is set on sign-out, so the reloaded application does not sign in again.
        PlayerPrefs.SetInt("play_games_canceled", 1);
        Utilities.ReloadApplication();
    }

	#endregion
}
