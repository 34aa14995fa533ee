/*
 * Makes a pet follow its player. Each frame it reads the player's facing. While farther than 1.2
 * units it steps toward a point one unit up and one unit to the side set by isRight; otherwise it
 * starts a single half-second tween to that point. isMove blocks new tweens until ChangeIsMove
 * clears it.
 */
using UnityEngine;
using DG.Tweening;
using Framework.Character;

public class PetController : MonoBehaviour
{
    private float distance;
    public float isRight;
    private bool isMove;
    private GameObject _player;
    private Actor _actor;
    private Tween _tweenMove;

    public GameObject Player
    {
        get
        {
            return _player;
        }

        // Caches the Actor so Update does not look it up each frame; assigning null leaves the
        // previously cached Actor in place.
        set
        {
            _player = value;
            if (_player != null)
            {
                _actor = _player.GetComponent<Actor>();
            }
        }
    }

    void Update()
    {
        if (Player != null)
        {
            if (_actor != null)
            {
                isRight = _actor.MovementEngine.DirectionSign;
            }
            distance = Vector2.Distance(transform.position, Player.transform.position);
            // The running tween is killed first so it does not move the pet alongside the
            // per-frame MoveTowards step.
            if (distance > 1.2f)
            {
                if (_tweenMove != null)
                {
                    _tweenMove.Kill();
                }
                Move();
            }
            else
            {
                if (isMove == false)
                {
                    if (isRight == 1f)
                    {
                        // For isRight 1 the target is the player position plus (-1, 1, 0);
                        // OnComplete runs Move once more when the glide ends.
                        _tweenMove = transform.DOMove(Player.transform.position - new Vector3(1f, -1f, 0f), 0.5f).SetEase(Ease.Linear).OnComplete(Move);
                        transform.localScale = new Vector3(1f, 1f, 1f);
                    }
                    else
                    {
                        _tweenMove = transform.DOMove(Player.transform.position + new Vector3(1f, 1f, 0f), 0.5f).SetEase(Ease.Linear).OnComplete(Move);
                        transform.localScale = new Vector3(-1f, 1f, 1f);
                    }
                    isMove = true;
                }
            }
        }
    }

    private void Move()
    {
        if (isRight == 1f)
        {
            // MoveTowards covers at most 3 units per second and never overshoots, so at 60 fps one
            // call moves about 0.05 units.
            transform.position = Vector3.MoveTowards(transform.position, Player.transform.position - new Vector3(1f, -1f, 0f), 3f * Time.deltaTime);
            transform.localScale = new Vector3(-1f, 1f, 1f);
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, Player.transform.position + new Vector3(1f, 1f, 0f), 3f * Time.deltaTime);
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
        isMove = true;
    }
    public void ChangeIsMove()
    {
        if (_tweenMove != null)
        {
            _tweenMove.Kill();
        }
        isMove = false;
    }
}
