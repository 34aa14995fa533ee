/*
 * Sets up a free-roam map scene. Start spawns the first battle hero as a joystick-driven character
 * that the camera follows. It then spawns a random number of NPCs, drawn from the same prefab
 * array, that patrol randomly chosen waypoint paths. The player and every NPC share the movement
 * rectangle set by SetBound. The button handlers instantiate Resources UI prefabs and centre them
 * under pointMiddle.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
using Framework.Character;
using Framework.Attributes;
public class MapExtensionController : MonoBehaviour
{
    public GameObject[] AllPlayer;
    public Transform[] Paths;
    public ETCJoystick _joystick;
    public ProCamera2D _cam1;
    public Transform pointMiddle;
    public GameObject _mainHeroStatus;
    [SerializeField] private int _minNPCNumber;
    [SerializeField] private int _maxNPCNumber;
    private void Start()
    {
        // The hero ID is used both as an index into AllPlayer and as the data lookup key, so the
        // order of AllPlayer must follow hero IDs.
        InstanceHero(GameManager.heroesBattle[0]);
        SpawnNPC();
    }
    void InstanceHero(int idhr)
    {
        var hero = Instantiate(AllPlayer[idhr], new Vector3(-5f, -4f, 0), Quaternion.identity);
        hero.transform.localScale = new Vector3(1f, 1f, 1f);
        // instance main status
        var main = Instantiate(_mainHeroStatus, hero.transform);
        main.transform.localPosition = Vector3.zero;
        // This assumes the camera already has at least one target entry.
        _cam1.CameraTargets[0].TargetTransform = hero.transform;
        var dataHr = DataController.GetHeroByID(idhr);
        // The equipment level is quality + 1, so quality 0 applies level 1. NPCs instead get a
        // random level from 1 to 3.
        hero.transform.GetChild(0).GetComponent<EquipmentController>().Apply((int)dataHr.quality + 1);
        var _move = hero.GetComponent<MovementEngine>();
        SetBound(_move);
        var _pI = hero.GetComponent<PlayerInput>();
        // Only the joystick is wired; every other input slot is passed as null.
        _pI.SetButtons(_joystick, null, null, null, null, null);
        _pI.Active = true;
        var att = hero.GetComponent<AttributeGroup>();
        att.SetBaseValue("speed", 2.5f);
    }
    void SpawnNPC()
    {
        // The integer Random.Range excludes its maximum, so a min of 2 and a max of 5 yields 2, 3
        // or 4. If both are equal, the count is always that value.
        int numberNPC = Random.Range(_minNPCNumber, _maxNPCNumber);
        for (int i = 0; i < numberNPC; i++)
        {
            RandomNPC();
        }
    }
    void RandomNPC()
    {
        var newNPC = AllPlayer[Random.Range(0, AllPlayer.Length)];
        var path = Paths[Random.Range(0, Paths.Length)];
        // The path is written onto the prefab's patrol component before spawning. The spawn is
        // placed at the path's first child.
        newNPC.GetComponent<ActorPatrolWaypoint>().WaypointRoot = path;
        var spawn = PoolFactory.Spawn<Actor>(newNPC, path.GetChild(0).position, Quaternion.identity);
        spawn.gameObject.layer = LayerMask.NameToLayer("Default");
        spawn.SetActiveHealthBar(false);
        spawn.transform.GetChild(0).GetComponent<EquipmentController>().Apply(Random.Range(1, 4));
        SetBound(spawn.MovementEngine);
        // The float Random.Range includes both ends, so NPC speed falls between 1.5 and 2.5, the
        // player's fixed value.
        spawn.Attribute.SetBaseValue("speed", Random.Range(1.5f, 2.5f));
        // Patrol starts only after the bounds and speed are set.
        spawn.ChangeState<ActorPatrolWaypoint>();
    }
    private void SetBound(IMovementEngine _move)
    {
        // Uses the x range [-9, 25] and the y range [-5.4, -3.4].
        _move.MovementBound.XHigh = 25f;
        _move.MovementBound.XLow = -9f;
        _move.MovementBound.YHigh = -3.4f;
        _move.MovementBound.YLow = -5.4f;
    }

    public void OnclickCloseMap()
    {
        // Only shows the loading-flash prefab under pointMiddle; no scene change happens here.
        var go = Instantiate(Resources.Load("SelectMap/LoadingFlash") as GameObject);
        SetChild(go);
    }
    public void ShowLuckyWheel()
    {
        var go = Instantiate(Resources.Load("SelectMap/LuckyCircle") as GameObject);
        go.GetComponent<Obreria.LuckyCircle>().pointParent = pointMiddle;
        SetChild(go);
    }
    void SetChild(GameObject child)
    {
        var rec = child.transform;
        rec.SetParent(pointMiddle);
        rec.localScale = Vector3.one;
        rec.localPosition = Vector3.zero;
        // Needs a RectTransform on the prefab root; without one, GetComponent returns null and
        // this line throws.
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        child.SetActive(true);
    }
}
