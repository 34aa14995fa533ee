/*
 * Lets the player pick a team of up to three heroes and shows it. Start picks a mode from
 * typeBoard: value 2 edits a local copy of the arena defence team in heroesDefArena, and any other
 * value edits GameManager.heroesBattle directly. Each click toggles one hero in or out of the
 * active array. The array is then compacted so picked ids sit at the front with -1 after them, and
 * the skeletons, picked icons, energy texts and team power are redrawn from it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
using DarkTonic.MasterAudio;
using Facebook.Unity;

public class PickHero : MonoBehaviour {
    public int typeBoard;
    float count;
    float a;
    public GameObject Lock3;
    public GameObject pick3;
    public GameObject[] iconPicked;
    public GameObject[] heroAnim;
    public Text[] textEnergyHero;
    public Text textPowerTeam;
    public Material _Gray;
    public SkeletonGraphic[] skeletonHr;
    public SkeletonGraphic _skeletonPet;
    SkeletonDataAsset[] _skeleton = new SkeletonDataAsset[10];
    public Image[] clipEnergyHero;
    public BoxHeroController[] boxHero;
    public WindowStageController _window;
    public ArenaController _arena;
    public SetDataHeroes _dataHr;
    public SetPowerHero _setPower;
    public float maxRectPetX;
    public float minRectPetX;
    RectTransform _rectPet;

    //save info arena
    int[] heroesDefArena = { -1, -1, -1 };
    /// <summary>
    /// Scratch list shared by CheckLeader and CheckLeaderDefensive for collecting filled slots in
    /// order. It is cleared at the start of each use.
    /// </summary>
    List<int> listTamHero = new List<int>();

    // Use this for initialization
    void Start () {
        count = 6;
        SetCountBattle();
        SetPosIconHeroStart();
        // typeBoard 2 is the defensive board: it shows no energy texts and never writes
        // GameManager.heroesBattle.
        if (typeBoard != 2)
        {
            SetSkeletonStart();
            SetIconPicked();
            SetAnimAndPosAnim();
            SetTextEnergyHero();
            SetPowerTeam();
        }
        else
        {
            // Copied element by element, so clicks change only this board's array until
            // OnclickHeroDefensive hands it back to GameManager.
            for(int i = 0; i< heroesDefArena.Length; i++)
            {
                Debug.Log(GameManager.heroesDefArena[i]);
                heroesDefArena[i] = GameManager.heroesDefArena[i];
            }
            SetSkeletonStartDefensive();
            SetIconPickedDefensive();
            SetAnimAndPosAnimDefensive();
            SetPowerTeamDefensive();
        }
        if (_skeletonPet != null)
        {
            SetSkeletonPet();
        }
    }

    private void SetSkeletonPet()
    {
        // The skeleton is named after the current pet id. The graphic is re-initialized with it
        // and its pose and mesh are updated before the looping run animation starts.
        SkeletonDataAsset _data = (SkeletonDataAsset)Resources.Load("PetSkeleton/" + GameManager.idPet);
        _skeletonPet.skeletonDataAsset = _data;
        _skeletonPet.Initialize(true);
        _skeletonPet.Skeleton.UpdateWorldTransform();
        _skeletonPet.UpdateMesh();
        _skeletonPet.AnimationState.SetAnimation(0, "run", true);
        _rectPet = _skeletonPet.GetComponent<RectTransform>();
        // Starts an endless back-and-forth: MoveMax and MoveMin each tween for 3 seconds and
        // schedule the other when done.
        MoveMax();
    }

    private void MoveMax()
    {
        _rectPet.DOAnchorPosX(maxRectPetX, 3).SetEase(Ease.Linear).OnComplete(MoveMin);
        // flipX is set with each direction change: flipped while heading to maxRectPetX, unflipped
        // while heading to minRectPetX.
        _skeletonPet.Skeleton.flipX = true;
    }

    private void MoveMin()
    {
        _rectPet.DOAnchorPosX(minRectPetX, 3).SetEase(Ease.Linear).OnComplete(MoveMax);
        _skeletonPet.Skeleton.flipX = false;
    }

    void SetCountBattle() {
        // Unlocks the third slot once key_stageEasy reaches 24. For example, key_stageEasy 24 with
        // maxHeroBattle 2 raises it to 3, which then hides Lock3 and shows pick3.
        if (GameManager.key_stageEasy >= 24 && GameManager.maxHeroBattle == 2) {
            GameManager.maxHeroBattle = 3;
        }
        if (GameManager.maxHeroBattle >= 3) {
            Lock3.SetActive (false);
            pick3.SetActive (true);
        } else {
            pick3.SetActive (false);
        }
    }

    void SetPosIconHeroStart (){
        // Boxes of heroes with level 0 or below are moved to the end of the sibling order one by
        // one. This keeps their relative order behind every hero that has a level.
        for(int i = 0; i < boxHero.Length; i++) {
            if(GameManager.levelHero[i] <= 0) {
                boxHero[i].transform.SetAsLastSibling();
            }
        }
    }

    void PlayVoiceHero(int Id) {
        switch (Id) {
            case (0):
                MasterAudio.FireCustomEvent("PlayKnightVoice", transform);
                break;
            case (1):
                MasterAudio.FireCustomEvent("PlayArcherVoice", transform);
                break;
            case (2):
                MasterAudio.FireCustomEvent("PlayTankerVoice", transform);
                break;
            default:
                break;
        }
    }

    void HideboardMode() {
        if(_window != null) {
            _window.boardMode.SetActive(false);
        }
    }

    /// <summary>
    /// checkListBattle both tests and removes: a hero already in the team is cleared to -1, and the
    /// team is only compacted. A new hero fills the first empty slot among the first maxHeroBattle
    /// slots. When the team is full, it replaces the last allowed slot: with maxHeroBattle 3 and
    /// team [4,1,2], clicking 0 gives [4,1,0].
    /// </summary>
    public void OnclickHero(int idHero){
        HideboardMode();
        if (!checkListBattle(idHero)) {//hết ô ko có hr mà chưa đc chọn => ko hiện
            PlayVoiceHero(idHero);
            if (checkNumberHeroBattle() < GameManager.maxHeroBattle) {
                for (int i = 0; i < GameManager.maxHeroBattle; i++) {
                    if (GameManager.heroesBattle[i] == -1) {
                        GameManager.heroesBattle[i] = idHero;
                        SetAnimAndPosAnim();
                        break;
                    }
                }
            } else {
                GameManager.heroesBattle[GameManager.maxHeroBattle-1] = idHero;
                SetAnimAndPosAnim();
            }
        } else {
            SetAnimAndPosAnim();
        }
        SetIconPicked ();
        SetPowerTeam();
    }

    /// <summary>
    /// CheckLeader must run first, because the skeleton slots and icons below are drawn from the
    /// compacted order.
    /// </summary>
    public void SetAnimAndPosAnim() {
        CheckLeader();
        SetPosAnim();
        SetIconPicked ();
        SetTextEnergyHero();
    }

    public void SetBoxHeroAgain()
    {
        for(int i = 0; i< boxHero.Length; i++)
        {
            boxHero[i].SetBoxHero();
        }
    }

    /// <summary>
    /// Slot i shows the hero in heroesBattle[i], and empty slots hide their heroAnim object. Only
    /// the first three entries are read.
    /// </summary>
    void SetPosAnim () {
        for (int i = 0; i < 3; i++)
        {
            if (GameManager.heroesBattle[i] != -1)
            {
                heroAnim[i].SetActive(true);
                SetSkeleton(GameManager.heroesBattle[i], i);
            } else {
                heroAnim[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Moves every picked id to the front in its existing order and fills the rest with -1. For
    /// example, [-1,5,2] becomes [5,2,-1].
    /// </summary>
    void CheckLeader () {
        listTamHero.Clear();
        for (int i = 0; i < 3; i++) {
            if (GameManager.heroesBattle [i] != -1) {
                listTamHero.Add (GameManager.heroesBattle [i]);
            } 
        }
        for (int i = 0; i < 3; i++) {
            if(i < listTamHero.Count) {
                GameManager.heroesBattle [i] = listTamHero[i];
            } else {
                GameManager.heroesBattle [i] =-1;
            }
        }
    }

	/// <summary>
	/// Hides every marker, then shows the one indexed by each picked hero id, so iconPicked is
	/// indexed by hero id rather than by slot.
	/// </summary>
	void SetIconPicked(){
        for (int i = 0; i < iconPicked.Length; i++) {
            iconPicked [i].SetActive (false);
        }

		for (int i = 0; i < 3; i++) {
            if (GameManager.heroesBattle [i] != -1) {
                iconPicked [GameManager.heroesBattle [i]].SetActive (true);
            } 
        }
    }

    public void SetSkeletonStart () {
        for (int i = 0; i < 3; i++) {
            if (GameManager.heroesBattle[i] != -1) {
                SetSkeleton (GameManager.heroesBattle [i], i);
            } else {
                heroAnim[i].SetActive(false);
            }
        }
	}

    /// <summary>
    /// Returns true if idHr is in the first three slots, and clears that slot to -1 as a side
    /// effect. Callers rely on this removal to toggle a hero off.
    /// </summary>
    bool checkListBattle(int idHr) {
        bool isCheck = false;
        for (int i = 0; i < 3; i++) {
            if (idHr == GameManager.heroesBattle [i]) {
                GameManager.heroesBattle [i] = -1;
                isCheck = true;
                break;
            }
        }
        return isCheck;
    }

    /// <summary>
    /// Skin 0 uses quality to choose set 1, set 2 or set 3 (quality 2 and above), and any other
    /// skin uses set 4. The skin name must be set before Initialize(true) rebuilds the skeleton
    /// from the new asset. The world transform and mesh are then updated, and ListenEvent is called
    /// after each rebuild.
    /// </summary>
    public void SetSkeleton (int id, int ii) {
        HeroInfo heroInfo = DataController.GetHeroByID(id);
        SkeletonDataAsset anim = Resources.Load("SkeletonHero/"+id) as SkeletonDataAsset;
        skeletonHr[ii].skeletonDataAsset = anim;
        
        if(heroInfo.skin == 0) {
            switch (heroInfo.quality) {
                case 0:
                    skeletonHr[ii].initialSkinName = "set 1";
                    break;
                case 1:
                    skeletonHr[ii].initialSkinName = "set 2";
                    break;
                default:
                    skeletonHr[ii].initialSkinName = "set 3";
                    break;
            }
        } else {
            skeletonHr[ii].initialSkinName = "set 4";
        }
        skeletonHr[ii].Initialize (true);
        skeletonHr[ii].Skeleton.UpdateWorldTransform();
        skeletonHr[ii].UpdateMesh ();
        skeletonHr[ii].GetComponent<AnimHeroPicked>().ListenEvent();
    }

    int checkNumberHeroBattle() {
        int n = 0;
        for (int i = 0; i < GameManager.heroesBattle.Length; i++) {
            if(GameManager.heroesBattle[i] != -1) {
                n++;
            }
        }
        return n;
    }

    /// <summary>
    /// Only board type 0 shows energy. For level L above 0 the cap is curEnergy + iEnergy * (L -
    /// 1). With curEnergy 10, iEnergy 2 and level 4 the cap is 16: energy 20 is lowered to 16 and
    /// shows 16/16 with a full bar, while energy 8 shows 8/16 and a half bar. Heroes without a
    /// level are capped at curEnergy and always show a full bar.
    /// </summary>
    public void SetTextEnergyHero () {
        if(typeBoard == 0) {
            for (int i = 0; i < textEnergyHero.Length; i++) {
                HeroInfo heroI = DataController.GetHeroByID(i);
                HeroStat statI = DataController.GetStatHeroByID(i);
                if(GameManager.levelHero[i] > 0) {
                    if(heroI.energy > (int)(statI.curEnergy + statI.iEnergy * ((int)GameManager.levelHero[i]-1))) {
                        heroI.energy = (int)(statI.curEnergy + statI.iEnergy * ((int)GameManager.levelHero[i] - 1));
                    }
                    textEnergyHero[i].text = (int)heroI.energy + "/" + (int)(statI.curEnergy + statI.iEnergy * ((int)GameManager.levelHero[i]-1));
                    clipEnergyHero[i].fillAmount = ((float)heroI.energy / (int)(statI.curEnergy + statI.iEnergy * ((int)GameManager.levelHero[i] - 1)));
                } else {
                    if (heroI.energy > statI.curEnergy)
                    {
                        heroI.energy = statI.curEnergy;
                    }
                    textEnergyHero[i].text = (int)heroI.energy + "/" + (int)statI.curEnergy;
                    clipEnergyHero[i].fillAmount = 1;
                }
            }
        }
    }

    public void SetPowerTeam () {
        textPowerTeam.text = GetPowerTeam().ToString();
    }
    /// <summary>
    /// SetDataInfo loads each picked hero's totals into _dataHr before they are read back for
    /// CalculatePower, with the float totals truncated to int. The sum is also stored in
    /// GameManager.powerTeam.
    /// </summary>
    int GetPowerTeam() {
        int sumPower = 0;
        for (int i = 0; i < GameManager.heroesBattle.Length; i++) {
            if (GameManager.heroesBattle[i] != -1) {
                _dataHr.SetDataInfo(GameManager.heroesBattle[i]);
                sumPower = sumPower + _setPower.CalculatePower(_dataHr.sumAtk, (int)_dataHr.sumHp , (int)_dataHr.sumSpeed, (int)_dataHr.sumCrit, (int)_dataHr.critDamage, (int)_dataHr.sumArmor, (int)_dataHr.sumAntiMagic, (int)_dataHr.sumAtkSpeed, (int)_dataHr.sumDodge);
            }
        }
        GameManager.powerTeam = sumPower;
        return sumPower;
    }
    //==========================DEFENSIVE============================

    public void OnclickHeroDefensive(int idHero)
    {
        // Same toggle rules as OnclickHero, applied to heroesDefArena. maxHeroBattle still limits
        // how many slots can be filled.
        if (!checkListBattleDefensive(idHero))
        {//hết ô ko có hr mà chưa đc chọn => ko hiện
            PlayVoiceHero(idHero);
            if (checkNumberHeroBattleDefensive() < GameManager.maxHeroBattle)
            {
                for (int i = 0; i < GameManager.maxHeroBattle; i++)
                {
                    if (heroesDefArena[i] == -1)
                    {
                        heroesDefArena[i] = idHero;
                        SetAnimAndPosAnimDefensive();
                        break;
                    }
                }
            }
            else
            {
                heroesDefArena[GameManager.maxHeroBattle - 1] = idHero;
                SetAnimAndPosAnimDefensive();
            }
        }
        else
        {
            SetAnimAndPosAnimDefensive();
        }
        // Hands the array back after every click, so GameManager's defence team follows each
        // change.
        GameManager.heroesDefArena = heroesDefArena;
        SetIconPickedDefensive();
        SetPowerTeamDefensive();
    }

    public void SetAnimAndPosAnimDefensive()
    {
        CheckLeaderDefensive();
        SetPosAnimDefensive();
        SetIconPickedDefensive();
    }

    void SetPosAnimDefensive()
    {
        for (int i = 0; i < 3; i++)
        {
            if (heroesDefArena[i] != -1)
            {
                heroAnim[i].SetActive(true);
                SetSkeleton(heroesDefArena[i], i);
            }
            else
            {
                heroAnim[i].SetActive(false);
            }
        }
    }
    void SetPowerTeamDefensive()
    {
        textPowerTeam.text = GetPowerDefensive().ToString();
    }
    void CheckLeaderDefensive()
    {
        listTamHero.Clear();
        for (int i = 0; i < 3; i++)
        {
            if (heroesDefArena[i] != -1)
            {
                listTamHero.Add(heroesDefArena[i]);
            }
        }
        for (int i = 0; i < 3; i++)
        {
            if (i < listTamHero.Count)
            {
                heroesDefArena[i] = listTamHero[i];
            }
            else
            {
                heroesDefArena[i] = -1;
            }
        }
    }

    void SetIconPickedDefensive()
    {
        for (int i = 0; i < iconPicked.Length; i++)
        {
            iconPicked[i].SetActive(false);
        }

        for (int i = 0; i < 3; i++)
        {
            if (heroesDefArena[i] != -1)
            {
                iconPicked[heroesDefArena[i]].SetActive(true);
            }
        }
    }

    void SetSkeletonStartDefensive()
    {
        for (int i = 0; i < 3; i++)
        {
            if (heroesDefArena[i] != -1)
            {
                SetSkeleton(heroesDefArena[i], i);
            }
            else
            {
                heroAnim[i].SetActive(false);
            }
        }
    }

    int checkNumberHeroBattleDefensive()
    {
        int n = 0;
        for (int i = 0; i < heroesDefArena.Length; i++)
        {
            if (heroesDefArena[i] != -1)
            {
                n++;
            }
        }
        return n;
    }
    bool checkListBattleDefensive(int idHr)
    {
        bool isCheck = false;
        for (int i = 0; i < 3; i++)
        {
            if (idHr == heroesDefArena[i])
            {
                heroesDefArena[i] = -1;
                isCheck = true;
                break;
            }
        }
        return isCheck;
    }

    /// <summary>
    /// Same summation as GetPowerTeam over the defence team, but the result is not written to
    /// GameManager.powerTeam.
    /// </summary>
    int GetPowerDefensive()
    {
        int sumPower = 0;
        for (int i = 0; i < heroesDefArena.Length; i++)
        {
            if (heroesDefArena[i] != -1)
            {
                _dataHr.SetDataInfo(heroesDefArena[i]);
                sumPower = sumPower + _setPower.CalculatePower(_dataHr.sumAtk, (int)_dataHr.sumHp, (int)_dataHr.sumSpeed, (int)_dataHr.sumCrit, (int)_dataHr.critDamage, (int)_dataHr.sumArmor, (int)_dataHr.sumAntiMagic, (int)_dataHr.sumAtkSpeed, (int)_dataHr.sumDodge);
            }
        }
        return sumPower;
    }

    /// <summary>
    /// Confirming needs at least one defender. With a team, the arena, if any, receives
    /// heroesDefArena and the board destroys itself. With an empty team, hero 0 is toggled in
    /// instead, so [-1,-1,-1] becomes [0,-1,-1] and the board stays open.
    /// </summary>
    public void OnclickConfirm()
    {
        if (checkNumberHeroBattleDefensive() > 0)
        {
            if (_arena != null)
            {
                _arena.UpdateDefensive(heroesDefArena);
            }
            Destroy(gameObject);
        }
        else
        {
            OnclickHeroDefensive(0);
        }
    }
}
