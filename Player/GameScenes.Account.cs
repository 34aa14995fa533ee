// The account's panels: profile, mail, gift code, social rewards, sign-in, settings, rating, daily reward.
using System.Linq;

namespace Player
{
    public static partial class GameScenes
    {
        static SceneTables Account()
        {
            var t = new SceneTables();
            // The profile: its two cloud buttons, the arena's seven medals, four star sprites and five stars; the
            // avatar picker, a button and an avatar for each hero.
            t.ArrayLengths["InfoCharacterController.btnGG_GC"] = 2;
            t.ArrayLengths["InfoCharacterController.spriteMedal"] = 7;
            t.ArrayLengths["InfoCharacterController.spriteStars"] = 4;
            t.ArrayLengths["InfoCharacterController.ImageStar"] = 5;
            t.Prefabs["SelectMap/PickAvatar"] = "PickAvatar";
            t.ArrayLengths["PickAvatar.button"] = GameManager.levelHero.Length;
            t.ArrayLengths["PickAvatar.avar"] = GameManager.levelHero.Length;
            t.SetByOpener.Add("PickAvatar._infoCha");
            // The mail: a button for each mail, made from its prefab by the mail panel, which sets its link back.
            t.Prefabs["SelectMap/MailButton"] = "MailButton";
            t.PrefabRefs["SystemMailController._mailButton"] = "SelectMap/MailButton";
            t.SetByOpener.Add("MailButton._systemMail");
            // The shown mail's details lie on the details' board, hidden with it when no mail is left.
            foreach (var detail in new[] { "_txtTitle", "_content", "_received", "_posReward", "_btnGetReward", "_btnDel" })
                t.Under["SystemMailController." + detail] = "_parentMail";
            t.Under["SystemMailController._txtGetReward"] = "_btnGetReward";
            // The social dialog: the fan page's and the group's two faces (to collect, collected).
            t.ArrayLengths["DialogSocial.dialogPage"] = 2;
            t.ArrayLengths["DialogSocial.dialogGroup"] = 2;
            // The sign-in dialog, opened over a panel that it answers to.
            t.Prefabs["_UI/Dialog/DialogLogin"] = "LoginDialog";
            t.SetByOpener.UnionWith(new[] { "LoginDialog._parent", "LoginDialog._main" });
            // The settings' language dialog: ten languages.
            t.Prefabs["UIGP/systemLanguage"] = "SystemLanguageController";
            t.ArrayLengths["SystemLanguageController.btnLanguage"] = 10;
            t.SetByOpener.Add("SystemLanguageController.dialogSetting");
            // The rating dialog: its texts for each language of DialogRate.langRate (English for each, as the
            // translations are not in the repository).
            t.Prefabs["_UI/Dialog/DialogRate"] = "DialogRate";
            var texts = new[] { "contentRate|Enjoying {0}? Please rate it on the store.", "remind|Later", "rate|Rate",
                "thankSupport|Thank you for your support!" };
            foreach (var text in texts.Select(x => x.Split('|')))
                t.Values["_UI/Dialog/DialogRate|DialogRate." + text[0]] = string.Join("\n", Enumerable.Repeat(text[1], 26));
            // The info dialog of a game mode.
            t.Prefabs["_UI/Dialog/DialogInfoMode"] = "DialogInfoMode";
            return t;
        }
    }
}
