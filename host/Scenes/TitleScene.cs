// Scene "Title": the main menu (MenuManager, MenuMain, header, footer, EventSystem and the menu buttons).
using UnityEngine;
using UnityEngine.EventSystems;
using static Host.Build;

namespace Host
{
    static class TitleScene
    {
        /// <summary>
        /// Builds the scene in order. The camera and EventSystem go at the root, then a canvas
        /// holds the main menu, header and footer. MenuMain's fields are then filled by name
        /// through chained Set calls.
        /// </summary>
        public static void Build()
        {
            var cam = Obj("Main Camera", (Transform)null, typeof(Camera));
            cam.tag = "MainCamera";
            Obj("EventSystem", (Transform)null, typeof(EventSystem));
            var canvas = Ui("Canvas", null);
            var main = Ui("MenuMain", canvas);
            var header = Ui("Header", canvas);
            var footer = Ui("Footer", canvas);
            var menu = main.AddComponent<MenuMain>();
            // Kept in a local because the same button gets a click handler and is also stored as
            // arcadeButtonImage.
            var arcade = Button("Arcade", main, menu.clickArcade);
            // In each On/Off pair only one side, plus GoogleLogout, is passed false as the extra
            // argument.
            menu.Set("menuMainBg", Ui("MenuMainBg", main))
                .Set("header", header).Set("footer", footer)
                .Set("arcadeButtonImage", arcade).Set("arcadeButtonSprites", Sprites("menu_arcade", 6))
                .Set("googleLoginButton", Button("GoogleLogin", main, menu.OnClickGoogleLogin))
                .Set("googleLogoutButton", Button("GoogleLogout", main, menu.OnClickGoogleLogout, false))
                .Set("SEOn", Button("SEOn", footer, menu.OnClickSEOn, false))
                .Set("SEOff", Button("SEOff", footer, menu.OnClickSEOff))
                .Set("BGMOn", Button("BGMOn", footer, menu.OnClickBGMOn, false))
                .Set("BGMOff", Button("BGMOff", footer, menu.OnClickBGMOff));
            Button("StageSelect", main, menu.clickStageSelect);
            Button("Leaderboard", main, menu.OnClickLeaderboard);
            Button("Achievement", main, menu.OnClickAchievement);
            // MenuManager sits at the root and gets the same main, header and footer objects that
            // MenuMain holds.
            Obj("MenuManager", (Transform)null, typeof(MenuManager)).GetComponent<MenuManager>()
                .Set("menuMainObj", main).Set("menuMainHeaderObj", header).Set("menuMainFooterObj", footer);
            // Debug objects are added only in a debug build, after the menu exists.
            if (GameHost.DebugBuild) DebugObjects.InTitle();
        }
    }
}
