/*
 * Moves a Spine-animated hero around a 2D map. PlayerMove and StopMove only record state, and
 * Update turns that state into facing, animation and Rigidbody2D velocity every frame. Run holds
 * -1 for idle, 0 for left, 1 for right and 2 for purely vertical movement. UpandDown holds the
 * sign of the vertical input. Start loads skeleton 0 with a skin chosen from the hero's quality.
 * It also subscribes to animation completion, so any finished animation other than "run" puts the
 * hero back to idle.
 */
using UnityEngine;
using Spine.Unity;

public class HeroMapExtension : MonoBehaviour
{
    public SkeletonAnimation SkeletonPlayer;
    public Rigidbody2D rigi;

    private int Run = -1;
    private int UpandDown;
    public float speed = 5f;

    void Start()
    {
        SetSkeletonPlayer(0);
    }
    void Update()
    {
        // Clamps x to [-9, 25] and y to [-5.5, -3.5]. The z component takes the y value read
        // before the clamp is applied.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, -9f, 25f), Mathf.Clamp(transform.position.y, -5.5f, -3.5f), transform.position.y);
        // The indexes passed on are swapped. Run 0 (input to the left) calls SetPlayerRun(1),
        // which gives negative x velocity, and Run 1 calls SetPlayerRun(0), which gives positive x
        // velocity.
        switch (Run)
        {
            case 1:
                SkeletonPlayer.skeleton.flipX = true;
                SetPlayerRun(0);
                break;
            case 0:
                SkeletonPlayer.skeleton.flipX = false;
                SetPlayerRun(1);
                break;
            case 2:
                SetPlayerRun(2);
                break;
            case -1:
                Idle();
                break;
        }
    }
    private void SetSkeletonPlayer(int idHr)
    {
        // Loads the Resources asset "SkeletonHero/" plus the ID. Because of the as-cast, a missing
        // or wrongly typed asset gives null here.
        var skel = Resources.Load("SkeletonHero/" + idHr) as SkeletonDataAsset;
        SkeletonPlayer.skeletonDataAsset = skel;
        var hero = DataController.GetHeroByID(idHr);
        // Quality 0 picks "set 1", quality 1 picks "set 2", and any other value picks "set 3".
        switch ((int)hero.quality)
        {
            case 0:
                SkeletonPlayer.initialSkinName = "set 1";
                break;
            case 1:
                SkeletonPlayer.initialSkinName = "set 2";
                break;
            default:
                SkeletonPlayer.initialSkinName = "set 3";
                break;
        }
        // Initialize(true) rebuilds the skeleton with the new data asset and skin. The Complete
        // handler is attached afterwards so that it lands on the state Initialize built.
        SkeletonPlayer.Initialize(true);
        SkeletonPlayer.Skeleton.UpdateWorldTransform();
        SkeletonPlayer.state.Complete += AnimationComplete;
    }
    private void SetAnim(string nameAnim, bool loop)
    {
        // Without this name check, calling SetAnim every frame from Update would restart the
        // animation from its first frame each time.
        if (SkeletonPlayer.AnimationName != nameAnim)
        {
            SkeletonPlayer.state.SetAnimation(0, nameAnim, loop);
        }
    }
    void AnimationComplete(Spine.TrackEntry entry)
    {
        // Looping animations raise Complete at the end of every cycle. A finished "idle" cycle
        // therefore calls Idle again, which only zeroes the velocity because SetAnim skips an
        // animation that is already playing.
        if (entry.animation.name != "run")
        {
            Run = -1;
            Idle();
        }
    }
    private void Idle()
    {
        Run = -1;
        rigi.velocity = Vector2.zero;
        SetAnim("idle", true);
    }

    public void PlayerMove(Vector2 _vec)
    {
        // Only the sign of x picks the state. If x is NaN, every comparison is false, so Run and
        // UpandDown keep their previous values.
        if (_vec.x < 0)
        {
            Run = 0;
            checkPosMoveY(_vec.y);
        }
        else if (_vec.x > 0)
        {
            Run = 1;
            checkPosMoveY(_vec.y);
        }
        else if (_vec.x == 0)
        {
            Run = 2;
            checkPosMoveY(_vec.y);
        }
    }

    public void StopMove()
    {
        Idle();
    }

    /// <summary>
    /// Only the sign is kept, so how far the joystick is pushed does not change the speed.
    /// </summary>
    private void checkPosMoveY(float posY)
    {
        if (posY > 0)
        {
            UpandDown = 1;
        }
        else if (posY < 0)
        {
            UpandDown = -1;
        }
        else
        {
            UpandDown = 0;
        }
    }
    private void SetPlayerRun(int id)
    {
        SetAnim("run", true);
        checkUpdown(id);
    }
    /// <summary>
    /// For a = 0 the hero moves right, for 1 left, and for 2 vertically only. Diagonals use 0.6 on
    /// each axis while straight horizontal movement uses 0.8. With speed 5, right-and-up gives (3,
    /// 3) and pure right gives (4, 0). In case 2 with no vertical input, the velocity is zero while
    /// "run" keeps playing.
    /// </summary>
    private void checkUpdown(int a)
    {
        switch (a)
        {
            case 0:
                if (UpandDown == 1)
                {
                    rigi.velocity = new Vector2(0.6f, 0.6f) * speed;
                }
                else if (UpandDown == -1)
                {
                    rigi.velocity = new Vector2(0.6f, -0.6f) * speed;
                }
                else
                {
                    rigi.velocity = new Vector2(0.8f, 0) * speed;
                }
                break;
            case 1:
                if (UpandDown == 1)
                {
                    rigi.velocity = new Vector2(-0.6f, 0.6f) * speed;
                }
                else if (UpandDown == -1)
                {
                    rigi.velocity = new Vector2(-0.6f, -0.6f) * speed;
                }
                else
                {
                    rigi.velocity = new Vector2(-0.8f, 0f) * speed;
                }
                break;
            case 2:
                if (UpandDown == 1)
                {
                    rigi.velocity = new Vector2(0f, 0.6f) * speed;
                }
                else if (UpandDown == -1)
                {
                    rigi.velocity = new Vector2(0f, -0.6f) * speed;
                }
                else
                {
                    rigi.velocity = Vector2.zero;
                }
                break;
        }
    }
}
