/*
 * Plays through the Title and CharacterSelect scenes with clicks and keys sent through Play.Run.
 * It checks the fade in, the title BGM, the menus, the sound switches, the choice of character and
 * the Google sign-in buttons. Each test starts with Play.Start and waits some frames before its
 * first input. The checks read the log, the names of the loaded scenes and which named objects
 * exist.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The start and the menus, through the host's Title and CharacterSelect scenes.
public class StartTests
{
    [Fact]
    public void Start_fades_in_plays_BGM12_and_animates_the_arcade_button()
    {
        Play.Start();
        var arcade = Play.Find<Image>("Arcade");
        // The first sprite is kept so the test can see that the button has animated after 30
        // frames.
        var first = arcade.sprite;
        Play.Frames(30);
        Assert.Contains("[screen] reveal", Play.Log);
        Assert.Contains("[sound] BGM12 (loop)", Play.Log);
        Assert.True(ScreenManager.check());
        Assert.NotEqual(first, arcade.sprite);
    }

    [Fact]
    public void Arcade_opens_character_select_back_returns_and_escape_reloads_title()
    {
        Play.Start();
        Play.Frames(30);
        // The Title's EventSystem is kept so the test can see it turned off while CharacterSelect
        // is loaded and turned on again after Back.
        var titleEvents = EventSystem.current;
        Play.Run("click Arcade", "frames 30");
        Assert.Contains("CharacterSelect", SceneManager.Loaded);
        Assert.Null(GameObject.Find("MenuMain"));
        Assert.False(titleEvents.isActiveAndEnabled);

        Play.Run("click Back", "frames 30");
        Assert.DoesNotContain("CharacterSelect", SceneManager.Loaded);
        Assert.NotNull(GameObject.Find("MenuMain"));
        Assert.True(titleEvents.isActiveAndEnabled);

        var menu = GameObject.Find("MenuMain");
        Play.Run("key Escape", "frames 30");
        // Escape reloads the Title. The old MenuMain is destroyed, which Unity's overloaded ==
        // reports as null, and a new MenuMain exists.
        Assert.True(menu == null);
        Assert.NotNull(GameObject.Find("MenuMain"));
    }

    [Fact]
    public void Sound_switches_change_states_buttons_and_what_plays()
    {
        Play.Start();
        Play.Frames(10);
        Play.Run("click SEOff", "frames 2");
        Assert.False(AudioManager.GetSEState());
        // The switch buttons swap: with SE off, SEOn is shown and SEOff is gone.
        Assert.NotNull(GameObject.Find("SEOn"));
        Assert.Null(GameObject.Find("SEOff"));
        // Choosing a character plays Effect0 when SE is on, so with SE off that line must not
        // appear.
        Assert.DoesNotContain("[sound] Effect0", Play.Run("click Arcade", "frames 30", "click CharaButton(Clone)#1", "frames 20"));
        Play.Run("click Back", "frames 30", "click SEOn", "click BGMOff", "frames 2");
        Assert.True(AudioManager.GetSEState());
        Assert.False(AudioManager.GetBGMState());
        // Turning BGM back on starts the looping BGM12 within two frames.
        Assert.Contains("[sound] BGM12 (loop)", Play.Run("click BGMOn", "frames 2"));
        Assert.True(AudioManager.GetBGMState());
    }

    [Fact]
    public void Character_select_lists_selects_and_starts_Main_with_that_character()
    {
        Play.Start();
        Play.Run("frames 10", "click Arcade", "frames 30");
        var buttons = Object.FindObjectsOfType<CharacterSelectButton>();
        Assert.Equal(2, buttons.Length);
        // Choosing button #1 plays Effect0 and slides an info panel in with Left_In; Start then
        // records character 1 and loads Main.
        Assert.Contains("[sound] Effect0", Play.Run("click CharaButton(Clone)#1", "frames 20"));
        var shown = Object.FindObjectsOfType<SelectCharacterInfo>().Select(i => i.GetComponent<Animator>().CurrentState);
        Assert.Contains("Left_In", shown);
        Play.Run("click Start", "frames 30");
        Assert.Equal(1, UserData.PlayCharaInfo.CharaId);
        Assert.Contains("Main", SceneManager.Loaded);
    }

    [Fact]
    public void Google_buttons_sign_in_and_out_and_show_the_leaderboard()
    {
        Play.Start();
        Play.Frames(5);
        Play.Run("click GoogleLogin", "frames 2");
        Assert.True(Social.localUser.authenticated);
        Assert.NotNull(GameObject.Find("GoogleLogout"));
        // The Leaderboard button goes through Play Games, which shows up as a [gpgs] line in the
        // output.
        Assert.Contains("[gpgs]", Play.Run("click Leaderboard"));
        Play.Run("click GoogleLogout", "frames 2");
        Assert.False(Social.localUser.authenticated);
        Assert.NotNull(GameObject.Find("GoogleLogin"));
    }
}
