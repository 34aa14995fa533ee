/*
 * Copies a set of event values from GameManager's static fields into one serializable object, and
 * copies them back. CreateDataEvent reads each static field and passes it through the constructor.
 * ParseEventData takes such an object and assigns its fields onto GameManager. The constructor,
 * the factory and the parser all walk the same field list, so adding a value needs changes in all
 * three or it will not round-trip. Array fields are shared by reference between the object and
 * GameManager, not cloned.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[System.Serializable]
class EventSpecial {
    public ObscuredInt numberSnowman,pointEvent;
    public ObscuredInt[] numberItemEvent;
    public ObscuredInt  ItemOpenInvenEvent;
    public ObscuredInt key_KillBossEvent,typeEventWeek,typeBonusChanceWeek;
    public ObscuredInt[] BonusLoginEvent;
    public  ObscuredInt progressMissionSpecialEvent, progressCollectIngotEvent, progressSpendGemEvent, progressSummonEvent;
    public ObscuredInt idHeroSummonEvent, BonusHeroSummonEvent, levelBossEvent1, levelBossEvent2, levelBossEvent3;
    public ObscuredInt[] BonusSummonEvent, BonusMissionSpecialEvent, BonusCollectIngotEvent, BonusSpendGemEvent;
    public ObscuredInt[] HPBossEvent1, HPBossEvent2, HPBossEvent3;

    /// <summary>
    /// Stores each argument unchanged in the field of the same name. Parameters without an
    /// underscore shadow their fields, hence the this. prefix. Arrays are kept as the same
    /// references, so later writes to an element are seen through both the object and the caller's
    /// array.
    /// </summary>
    public EventSpecial(ObscuredInt _numberSnowman, ObscuredInt _pointEvent,ObscuredInt[] _numberItemEvent, ObscuredInt ItemOpenInvenEvent,ObscuredInt key_KillBossEvent, ObscuredInt typeEventWeek, ObscuredInt typeBonusChanceWeek,ObscuredInt[] BonusLoginEvent
        ,ObscuredInt progressMissionSpecialEvent, ObscuredInt progressCollectIngotEvent, ObscuredInt progressSpendGemEvent, ObscuredInt progressSummonEvent                                 
        , ObscuredInt idHeroSummonEvent, ObscuredInt BonusHeroSummonEvent, ObscuredInt levelBossEvent1, ObscuredInt levelBossEvent2, ObscuredInt levelBossEvent3
        ,ObscuredInt[] BonusSummonEvent, ObscuredInt[] BonusMissionSpecialEvent, ObscuredInt[] BonusCollectIngotEvent, ObscuredInt[] BonusSpendGemEvent
        , ObscuredInt[] HPBossEvent1, ObscuredInt[] HPBossEvent2, ObscuredInt[] HPBossEvent3) {
        numberSnowman = _numberSnowman;
        pointEvent = _pointEvent;
        numberItemEvent = _numberItemEvent;
        this.ItemOpenInvenEvent = ItemOpenInvenEvent;
        this.key_KillBossEvent = key_KillBossEvent;
        this.typeEventWeek = typeEventWeek;
        this.typeBonusChanceWeek = typeBonusChanceWeek;

        this.BonusLoginEvent = BonusLoginEvent;

        this.progressMissionSpecialEvent = progressMissionSpecialEvent;
        this.progressCollectIngotEvent = progressCollectIngotEvent;
        this.progressSpendGemEvent = progressSpendGemEvent;
        this.progressSummonEvent = progressSummonEvent;

        this.idHeroSummonEvent = idHeroSummonEvent;
        this.BonusHeroSummonEvent = BonusHeroSummonEvent;
        this.levelBossEvent1 = levelBossEvent1;
        this.levelBossEvent2 = levelBossEvent2;
        this.levelBossEvent3 = levelBossEvent3;

        this.BonusSummonEvent = BonusSummonEvent;
        this.BonusMissionSpecialEvent = BonusMissionSpecialEvent;
        this.BonusCollectIngotEvent = BonusCollectIngotEvent;
        this.BonusSpendGemEvent = BonusSpendGemEvent;

        this.HPBossEvent1 = HPBossEvent1;
        this.HPBossEvent2 = HPBossEvent2;
        this.HPBossEvent3 = HPBossEvent3;
    }

    /// <summary>
    /// Builds a snapshot of GameManager's current event state. The argument order must match the
    /// constructor exactly: most parameters share the type ObscuredInt or ObscuredInt[], so a
    /// swapped pair still compiles and silently stores values in the wrong fields.
    /// </summary>
    public static EventSpecial CreateDataEvent() {
        EventSpecial dataOverall = new EventSpecial(GameManager.numberSnowman, GameManager.pointEvent, GameManager.numberItemEvent, GameManager.ItemOpenInvenEvent,GameManager.key_KillBossEvent,GameManager.typeEventWeek,GameManager.typeBonusChanceWeek,GameManager.BonusLoginEvent
            , GameManager.progressMissionSpecialEvent, GameManager.progressCollectIngotEvent, GameManager.progressSpendGemEvent, GameManager.progressSummonEvent
            , GameManager.idHeroSummonEvent, GameManager.BonusHeroSummonEvent, GameManager.levelBossEvent1, GameManager.levelBossEvent2, GameManager.levelBossEvent3
            , GameManager.BonusSummonEvent, GameManager.BonusMissionSpecialEvent, GameManager.BonusCollectIngotEvent, GameManager.BonusSpendGemEvent
            , GameManager.HPBossEvent1, GameManager.HPBossEvent2, GameManager.HPBossEvent3);
        return dataOverall;
    }

    /// <summary>
    /// Writes a snapshot back into GameManager. A null argument does nothing and leaves GameManager
    /// untouched. Every scalar field is always overwritten, while the arrays below are guarded so a
    /// missing table does not wipe out the current one.
    /// </summary>
    public static void ParseEventData(EventSpecial _eventData) {
        if (_eventData != null) {
            GameManager.numberSnowman = _eventData.numberSnowman;
            GameManager.pointEvent = _eventData.pointEvent;
            // numberItemEvent is taken as is, even when null or empty, unlike the guarded arrays
            // further down.
            GameManager.numberItemEvent = _eventData.numberItemEvent;
            GameManager.ItemOpenInvenEvent = _eventData.ItemOpenInvenEvent;

            // BonusLoginEvent only needs to be non-null, so an empty array still replaces the
            // current one.
            if (_eventData.BonusLoginEvent !=null) {
                GameManager.BonusLoginEvent = _eventData.BonusLoginEvent;
            }
            GameManager.key_KillBossEvent = _eventData.key_KillBossEvent;
            GameManager.typeEventWeek = _eventData.typeEventWeek;
            GameManager.typeBonusChanceWeek = _eventData.typeBonusChanceWeek;

            GameManager.progressMissionSpecialEvent = _eventData.progressMissionSpecialEvent;
            GameManager.progressCollectIngotEvent = _eventData.progressCollectIngotEvent;
            GameManager.progressSpendGemEvent = _eventData.progressSpendGemEvent;
            GameManager.progressSummonEvent = _eventData.progressSummonEvent;

            GameManager.idHeroSummonEvent = _eventData.idHeroSummonEvent;
            GameManager.BonusHeroSummonEvent = _eventData.BonusHeroSummonEvent;
            GameManager.levelBossEvent1 = _eventData.levelBossEvent1;
            GameManager.levelBossEvent2 = _eventData.levelBossEvent2;
            GameManager.levelBossEvent3 = _eventData.levelBossEvent3;

            // Each bonus and boss HP table replaces GameManager's only when it is non-null and has
            // at least one element. A snapshot with such a table missing or empty therefore keeps
            // whatever GameManager already holds.
            if (_eventData.BonusSummonEvent != null && _eventData.BonusSummonEvent.Length > 0) {
                GameManager.BonusSummonEvent = _eventData.BonusSummonEvent;
            }
            if (_eventData.BonusMissionSpecialEvent != null && _eventData.BonusMissionSpecialEvent.Length > 0) {
                GameManager.BonusMissionSpecialEvent = _eventData.BonusMissionSpecialEvent;
            }
            if (_eventData.BonusCollectIngotEvent != null && _eventData.BonusCollectIngotEvent.Length > 0) {
                GameManager.BonusCollectIngotEvent = _eventData.BonusCollectIngotEvent;
            }
            if (_eventData.BonusSpendGemEvent != null && _eventData.BonusSpendGemEvent.Length > 0) {
                GameManager.BonusSpendGemEvent = _eventData.BonusSpendGemEvent;
            }

            if (_eventData.HPBossEvent1 != null && _eventData.HPBossEvent1.Length > 0) {
                GameManager.HPBossEvent1 = _eventData.HPBossEvent1;
            }
            if (_eventData.HPBossEvent2 != null && _eventData.HPBossEvent2.Length > 0) {
                GameManager.HPBossEvent2 = _eventData.HPBossEvent2;
            }
            if (_eventData.HPBossEvent3 != null && _eventData.HPBossEvent3.Length > 0) {
                GameManager.HPBossEvent3 = _eventData.HPBossEvent3;
            }
        }
    }
}
