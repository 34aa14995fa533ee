using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Script này dùng cho màn hình dùng cho từng thông báo trong mission game play và tương tự cho challenge hard mode và hell mode
/// </summary>
public class TextMissionGamePlay : MonoBehaviour
{
    int curStage;
    public Text[] textMission;
    public Text textChallengeHard;
    public Text textChallengeHell;
    public Image ImageIconHard;
    public Image ImageIconHell;
    string _text;
    void SetText(int id)
    {
        switch (GameManager.idMission[curStage][id])
        {
            // Mission(int) là hàm để lấy miêu tả của loại mission đó.
            // Cách hoạt động như sau : Vì nhiều level sẽ có các dạng nhiệm vụ như nhau, vậy nên chỉ cần thay đổi các số theo đúng yêu cầu.
            // Tôi sẽ đặt các String bên trong ngoặc theo chuẩn ngữ pháp. Một số từ đặc biệt (tên thành phố, tên nhân vật, tên quái vật...) sẽ để riêng qua theo dạng {n}
            // Đồng thời tôi sẽ đặt tên những từ đặc biệt đó là win (chiến thắng), defeat (thất bại). Trong đó :
            // {0} : ....
            // {1} : số lượng GameManager.conditionMission[curStage][id]
            // {2} : số lượng GameManager.condition2Mission[curStage][id]
            // {3} : ...
            // Mô tả đại loại là yêu cầu thế nào đó (coninditon) với [số lượng]
            // VD : Win the city in {0} days.
            /// {0} : ** conditionMission (số ngày)  ,  thắng trong (con condition 3) turns.
            case 0:
                // id = 0 sẽ là challenge easy mode.
                // tiếp tục tìm hiểu đoạn này tại dialogGamePlay validateMission.
                // nếu id = 0 validate sẽ được để ngay tại dialog này.
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1)) + ".", GameManager.conditionMission[curStage][id], GameManager.condition2Mission[curStage][id]);
                break;
            case 1:
                // Còn lại là challenge normal (chỉ cần hoàn thành trong X turns) thông thường sẽ test design. (ví dụ Chơi trong vòng X turns - Chơi không miss quá X%...)
                // Cách tra tên cũng sẽ tương tự vậy.
                // File : Asset/I2Localization/Resources
                // Tìm chọn : MissionGamePlay.
                // Hiển thị : name của file sẽ là : 
                // Mission{Type}_name_mode_{id}.
                // Trong đó : {Type} là  (0 : Easy, 1 : Noraml, 2 : Hard, 3 : Hell).
                // {id} là Id của Stage. (ABC) 
                /// Xem các id mission tại GameManager.
                /// {0} : ** conditionMission (số ngày)  ,  thắng trong (con condition + 1 tức condition2) turns.
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1)) + ".", GameManager.conditionMission[curStage][id], GameManager.nameAllheroes[GameManager.condition2Mission[curStage][id]]);
                break;
            case 2:
                /// {0} : ** conditionMission (số ngày)  ,  Thắng mà không mất hero nào 
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1))) + ".";
                break;
            case 3:
                // Xem mission type 101 
                /// <summary> Miss không quá conditionMission %</summary>
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1)) + ".", GameManager.conditionMission[curStage][id]);
                break;
            case 4:
                // Xem mission type 104
                /// <summary> Thua tối đa conditionMission hero </summary>
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1)) + ".", GameManager.conditionMission[curStage][id]);
                break;
            case 5:
                // Xem mission type 102
                /// <summary> Sử dụng ít hơn conditionMission loại lá bài </summary>
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1)) + ".", GameManager.conditionMission[curStage][id]);
                break;
            case 6:
                // Xem mission type 103
                /// <summary> Thả không quá conditionMission lá bài </summary>
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1)) + ".", GameManager.conditionMission[curStage][id]);
                break;
            case 7:
                // Xem mission type 105
                /// <summary> Không miss bắn bằng hero conditionMission </summary>
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1)) + ".", GameManager.nameAllheroes[GameManager.conditionMission[curStage][id]]);
                break;
            case 8:
                //  Xem mission type 106
                /// <summary> Bắn trúng monster/boss thuộc nhóm conditionMission (mage/ knight/...) </summary>
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1)) + ".", GameManager.nameAllheroes[GameManager.conditionMission[curStage][id]]);
                break;
            case 9:
                // Xem mission type 107
                /// <summary> Bắn trúng monster/boss không thuộc nhóm conditionMission (mage/ knight/...) </summary>
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1)) + ".", GameManager.nameAllheroes[GameManager.conditionMission[curStage][id]]);
                break;
            case 10:
                // Xem mission type 108
                /// <summary> Bắn trúng tối thiểu conditionMission monster/boss nhóm (mage/ knight/...) </summary>
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1)) + ".", GameManager.conditionMission[curStage][id]);
                break;
            case 11:
                // Xem mission type 109
                /// <summary> Đánh ít hơn conditionMission monster/boss </summary>
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1)) + ".", GameManager.conditionMission[curStage][id]);
                break;
            case 12:
                // Xem mission type 110
                /// <summary> Loại bỏ conditionMission skill </summary>
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1)) + ".", GameManager.conditionMission[curStage][id]);
                break;
            case 13:
                // Xem mission type 111
                /// <summary> Trong mỗi lượt, súng phải bắn trúng tối đa conditionMission monster/boss</summary>
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1)) + ".", GameManager.conditionMission[curStage][id]);
                break;
            case 14:
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1)) + ".");
                break;
            case 15:
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1)) + ".", GameManager.conditionMission[curStage][id]);
                break;
            case 16:
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1)) + ".", GameManager.conditionMission[curStage][id]);
                break;
            case 17:
                // Mission type 104
                /// <summary> Thua không quá conditionMission hero và sử dụng ít hơn condition2Mission lá bài </summary>
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1)) + ".", GameManager.conditionMission[curStage][id], GameManager.condition2Mission[curStage][id]);
                break;
            case 18:
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1)) + ".", GameManager.conditionMission[curStage][id]);
                break;
            case 19:
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1)) + ".");
                break;
            case 20:
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1)) + ".", GameManager.conditionMission[curStage][id]);
                break;
            case 21:
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1)) + ".", GameManager.conditionMission[curStage][id]);
                break;
            case 22:
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1)) + ".", GameManager.conditionMission[curStage][id]);
                break;
            case 23:
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1)) + ".", GameManager.conditionMission[curStage][id], GameManager.condition2Mission[curStage][id]);
                break;
            case 24:
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1)) + ".", GameManager.conditionMission[curStage][id]);
                break;
            case 25:
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1)) + ".", GameManager.conditionMission[curStage][id]);
                break;
            case 26:
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1)) + ".", GameManager.conditionMission[curStage][id]);
                break;
            case 27:
                // Mission type 302.
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1)) + ".");
                break;
            case 28:
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1)) + ".");
                break;
            case 29:
                // Mission type 305.
                textMission[id].text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_mission_gamePlay_" + (GameManager.idMission[curStage][id] + 1)) + ".");
                break;
        }

    }

    public void SetNameMission(int _curStg)
    {
        curStage = _curStg;
        for (int i = 0; i < 3; i++)
        {
            SetText(i);
        }
    }
    /// <summary>
    /// Ẩn hết tất cả panel mission đưa ra
    /// </summary>
    public void HideText()
    {
        for (int i = 0; i < 3; i++)
        {
            textMission[i].gameObject.SetActive(false);
        }
    }
    public void SetNamePerMission(int _curStg, int id)
    {
        curStage = _curStg;
        textMission[id].gameObject.SetActive(true);
        SetText(id);
    }

    public void SetTextChallenge(int _curstage, bool isGP)
    {
        textChallengeHard.text = TextChallenge(_curstage, 0);
        textChallengeHell.text = TextChallenge(_curstage, 1);
        switch ((int)GameManager.key_EasyHardHelll)
        {
            case (int)ModeGame.easy:
                textChallengeHard.color = new Color(0.3019608f, 0.3019608f, 0.3019608f, 0.3921569f);
                textChallengeHell.color = new Color(0.3019608f, 0.3019608f, 0.3019608f, 0.3921569f);
                if (isGP)
                {
                    ImageIconHard.color = new Color(1f, 1f, 1f, 0.3f);
                    ImageIconHell.color = new Color(1f, 1f, 1f, 0.3f);
                }
                break;

            case (int)ModeGame.normal:
                textChallengeHard.color = new Color(1, 0.03921569f, 0.09803922f, 1);
                textChallengeHell.color = new Color(0.3019608f, 0.3019608f, 0.3019608f, 0.3921569f);
                if (isGP)
                {
                    ImageIconHard.color = new Color(1f, 1f, 1f, 1f);
                    ImageIconHell.color = new Color(1f, 1f, 1f, 0.3f);
                }
                break;
            case (int)ModeGame.hard:
                textChallengeHard.color = new Color(1, 0.03921569f, 0.09803922f, 1);
                textChallengeHell.color = new Color(1, 0.03921569f, 0.09803922f, 1);
                if (isGP)
                {
                    ImageIconHard.color = new Color(1f, 1f, 1f, 1f);
                    ImageIconHell.color = new Color(1f, 1f, 1f, 1f);
                }
                break;

        }

    }
    string TextChallenge(int _stg, int HH)
    {
        _text = string.Empty;
        switch (GameManager.idChallenge[_stg][HH])
        {
            case 0:
                //Finish the city in {0} days
                GetText(0, _stg, HH);
                break;
            case 1:
                GetText(1, _stg, HH);
                break;
            case 2:
                // {0} finish the city in {0} days
                GetText(0, _stg, HH);
                break;
            case 3:
                //Don’t waste a single heart 
                GetText(0, _stg, HH);
                break;
            case 4:
                // Don’t waste more than {0} slingshots
                GetText(0, _stg, HH);
                break;
            case 5:
                //Don’t let the monsters reach the castle 
                GetText(1, _stg, HH);
                break;
            case 6:
                //Only let the monster bypass your castle 10 times
                GetText(1, _stg, HH);
                break;
            case 7:
                //Don’t waste more than {0} cards
                GetText(0, _stg, HH);
                break;
            case 8:
                //Don’t roll any card in the first {0} times 
                GetText(0, _stg, HH);
                break;
            case 9:
                // Don’t use the hearts in the first…
                GetText(1, _stg, HH);
                break;
            case 10:
                //Don’t use any cards in the first {0} times  
                GetText(1, _stg, HH);
                break;
            case 11:
                // Don’t miss more than {0} percents 
                GetText(0, _stg, HH);
                break;
            case 12:
                //Only shoot only in  {0} times 
                GetText(1, _stg, HH);
                break;
            case 13:
                // Don’t be shot {0} times 
                GetText(0, _stg, HH);
                break;
            case 14:
                //  You need to win with:{0},{1},{2}
                GetText(0, _stg, HH);
                break;
            case 15:
                //You can only use a maximum of {0} items 
                GetText(0, _stg, HH);
                break;
        }
        return _text;
    }

    void GetText(int typeText, int _stg, int HH)
    {
        if (typeText == 0)
        {
            _text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_challenge_gamePlay_" + (GameManager.idChallenge[_stg][HH] + 1)), GameManager.conditionChallenge[_stg][HH]) + ".";
        }
        else
            _text = string.Format(LocalizationManager.GetTranslation("MissionGamePlay/name_challenge_gamePlay_" + (GameManager.idChallenge[_stg][HH] + 1))) + ".";

    }
}
