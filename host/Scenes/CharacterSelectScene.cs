// Scene "CharacterSelect" (loaded additively over the menu): CharacterSelect with its panel and button templates.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    static class CharacterSelectScene
    {
        /// <summary>
        /// The info panel and the character button are built as templates: they are wired,
        /// deactivated and then handed to CharacterSelect as prefab fields.
        /// </summary>
        public static void Build()
        {
            // The EventSystem is what lets the UI buttons below receive pointer input.
            Obj("EventSystem", (Transform)null, typeof(EventSystem));
            var canvas = Ui("CharacterSelectCanvas", null);
            var select = Ui("CharacterSelect", canvas).AddComponent<CharacterSelect>();

            var info = Ui("CharaInfo", Ui("CharaInfoRoot", canvas), typeof(Animator), typeof(SelectCharacterInfo));
            info.GetComponent<SelectCharacterInfo>().Set("anim", info)
                .Set("character", Ui("Character", info, typeof(Image))).Set("charaName", Ui("Name", info, typeof(Image)))
                .Set("status", Ui("Status", info, typeof(Image)));
            info.SetActive(false);

            // One object carries the Image, the scale animation and the CharacterSelectButton
            // logic.
            var button = Ui("CharaButton", Ui("CharaButtonRoot", canvas), typeof(Image), typeof(ScaleAnimationButton), typeof(CharacterSelectButton));
            var cb = button.GetComponent<CharacterSelectButton>();
            var sab = button.GetComponent<ScaleAnimationButton>();
            // The down and up curves take mirrored arguments, so one undoes the other.
            sab.Set("buttonImage", button).Set("normalColor", Color.white).Set("disableColor", Color.gray)
               .Set("downCurve", Curve(0f, 1f, 0.1f, 0.9f)).Set("upCurve", Curve(0f, 0.9f, 0.1f, 1f));
            // The scale button's onClick event is read by field name and forwarded to
            // CharacterSelectButton.onClick.
            sab.Get<Button.ButtonClickedEvent>("onClick").AddListener(cb.onClick);
            cb.Set("btImage", button).Set("button", sab);
            // The template stays inactive.
            button.SetActive(false);

            select.Set("characterSelectBg", Ui("CharacterSelectBg", canvas))
                  .Set("characterInfoPrefab", info).Set("charaButtonPrefab", button);
            // Start and Back call the select component's handlers, named as they stand.
            Button("Start", canvas, select.clickGameStart);
            Button("Back", canvas, select.clikcBack);
        }
    }
}
