/*
 * Checks game components through the host's frame loop and scene list: the camera's render path
 * chosen from two settings, the energy bar's time since the last data update, and the main menu's
 * sign-in and sign-out flow. Host.Frame advances time and runs per-frame updates; the builders in
 * Host.Scenes rebuild the menu when the game reloads it. The last test checks that a faction is
 * read by its lower-case JSON keys.
 */
using CaltaTix.Legion;
using CaltaTix.Legion.Dom;
using CaltaTix.Legion.Effects;
using CaltaTix.Legion.Network;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    [Fact]
    public void RenderPathFollowsTheGraphicsLevelAndTheFogSetting()
    {
        var cameraObject = new GameObject("Camera", typeof(Camera), typeof(OptimizeRenderPath));
        var camera = cameraObject.GetComponent<Camera>();
        var settings = cameraObject.GetComponent<OptimizeRenderPath>().CoreModel.GameSettings;
        // Low quality with fog gives UsePlayerSettings, and High without fog gives VertexLit.
        // Turning fog back on alone returns it to UsePlayerSettings; each check needs a frame for
        // the update to apply.
        settings.GraphicsLevel = GraphicsQualityLevel.Low;
        settings.UseFogAndForwardRender = true;
        Host.Frame(0.1f);
        Assert.Equal(RenderingPath.UsePlayerSettings, camera.renderingPath);

        settings.GraphicsLevel = GraphicsQualityLevel.High;
        settings.UseFogAndForwardRender = false;
        Host.Frame(0.1f);
        Assert.Equal(RenderingPath.VertexLit, camera.renderingPath);

        settings.UseFogAndForwardRender = true;
        Host.Frame(0.1f);
        Assert.Equal(RenderingPath.UsePlayerSettings, camera.renderingPath);
        Object.Destroy(cameraObject);
    }

    [Fact]
    public void EnergyBarCountsSecondsSinceDataWasUpdated()
    {
        var barObject = new GameObject("EnergyBar", typeof(EnergyBar));
        var bar = barObject.GetComponent<EnergyBar>();
        // With no data update yet, the frame times add up: 0.25 + 0.5 = 0.75.
        Host.Frame(0.25f);
        Host.Frame(0.5f);
        Assert.Equal(0.75f, bar.GetAdditionalEnergy());

        bar.CoreModel.NotifyDataUpdated();
        Assert.Equal(0, bar.GetAdditionalEnergy());
        Host.Frame(0.5f);
        // A frame while inactive is not counted at once, but reactivation catches it up: 0.5 + 0.5
        // = 1.
        barObject.SetActive(false);
        Host.Frame(0.5f);
        Assert.Equal(0.5f, bar.GetAdditionalEnergy());
        barObject.SetActive(true);
        Assert.Equal(1, bar.GetAdditionalEnergy(), 3);

        Host.Frame(0.5f);
        // Once the bar is destroyed, a data update no longer resets it: 1 + 0.5 gives 1.5.
        Object.Destroy(barObject);
        bar.CoreModel.NotifyDataUpdated();
        Assert.Equal(1.5f, bar.GetAdditionalEnergy(), 3);
    }

    [Fact]
    public void SignInAndConfirmedSignOutEachReloadTheMenu()
    {
        // Registers the menu builder so that a reload rebuilds the menu. The canceled flag is set
        // so that sign-in can be seen to reset it to 0.
        Host.Scenes.Clear();
        Host.Scenes.Add(BuildMainMenu);
        BuildMainMenu();
        PlayerPrefs.SetInt("play_games_canceled", 1);
        Assert.True(MenuObject("SignIn").activeSelf);
        Assert.False(MenuObject("SignOut").activeSelf);

        var firstAuth = Object.FindObjectOfType<PlayGamesAuth>();
        firstAuth.SignIn();
        // Signing in reloads the menu: the old auth component compares equal to null, and the new
        // menu shows the sign-out button.
        Assert.True(firstAuth == null);
        Assert.True(Social.localUser.authenticated);
        Assert.Equal(0, PlayerPrefs.GetInt("play_games_canceled"));
        Assert.False(MenuObject("SignIn").activeSelf);
        Assert.True(MenuObject("SignOut").activeSelf);

        var auth = Object.FindObjectOfType<PlayGamesAuth>();
        // Sign-out first asks through the message box. Cancel closes the panel and changes
        // nothing; Okay signs out, sets the flag back to 1 and reloads the menu.
        auth.SignOut();
        var box = Object.FindObjectOfType<MainMenuUiMessageBox>();
        var panel = box.transform.GetChild(0);
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal("Leave Google account", panel.FindChild("Header").GetComponent<Text>().text);
        Assert.Equal("Sign out of Google Play Games on this device?", panel.FindChild("Message").GetComponent<Text>().text);
        box.OnCancelClick();
        Assert.False(panel.gameObject.activeSelf);
        Assert.True(Social.localUser.authenticated);
        Assert.True(auth != null);

        auth.SignOut();
        box.OnOkayClick();
        Assert.False(Social.localUser.authenticated);
        Assert.Equal(1, PlayerPrefs.GetInt("play_games_canceled"));
        Assert.True(auth == null);
        Assert.True(MenuObject("SignIn").activeSelf);
        Object.Destroy(Object.FindObjectOfType<PlayGamesAuth>().gameObject);
    }

    private static GameObject MenuObject(string name)
    {
        // Looks the auth component up again on each call, because every reload replaces it.
        return Object.FindObjectOfType<PlayGamesAuth>().transform.FindChild(name).gameObject;
    }

    /// <summary>
    /// The main menu's sign-in part, as its scene holds it.
    /// </summary>
    private static void BuildMainMenu()
    {
        // The menu is built inactive and activated last, so all references are wired before its
        // components become active, as in a loaded scene.
        var menu = new GameObject("MainMenu");
        menu.SetActive(false);
        var box = menu.AddComponent<MainMenuUiMessageBox>();
        var panel = new GameObject("Panel");
        panel.transform.SetParent(menu.transform);
        panel.SetActive(false);
        foreach (var text in new[] { "Header", "Message" })
        {
            var textObject = new GameObject(text, typeof(Text));
            textObject.transform.SetParent(panel.transform);
            // The field name comes from the child's name: "Header" gives "_headerText" and
            // "Message" gives "_messageText".
            Host.SetField(box, "_" + char.ToLower(text[0]) + text.Substring(1) + "Text", textObject.GetComponent<Text>());
        }

        var cancel = new GameObject("Cancel", typeof(Button));
        cancel.transform.SetParent(panel.transform);
        Host.SetField(box, "_panel", panel);
        Host.SetField(box, "_cancelButton", cancel);

        var authObject = new GameObject("Auth");
        authObject.transform.SetParent(menu.transform);
        var auth = authObject.AddComponent<PlayGamesAuth>();
        foreach (var button in new[] { "SignIn", "SignOut" })
        {
            var buttonObject = new GameObject(button, typeof(Button));
            buttonObject.transform.SetParent(auth.transform);
            // "SignIn" gives "_signInButton" and "SignOut" gives "_signOutButton".
            Host.SetField(auth, "_" + char.ToLower(button[0]) + button.Substring(1) + "Button", buttonObject);
        }

        menu.SetActive(true);
    }

    [Fact]
    public void FactionIsReadByItsJsonFieldNames()
    {
        // Only the lower-case keys fill the fields: Name is "Vanguard", not the capitalised "Name"
        // value.
        var faction = JsonReader.Read<Faction>("{\"id\": 7, \"name\": \"Vanguard\", \"Name\": \"ignored\", \"leader\": 3}");
        Assert.Equal(7, faction.Id);
        Assert.Equal("Vanguard", faction.Name);
    }
}
