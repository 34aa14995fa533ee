/*
 * Renders one hero comment and toggles the viewer's like or dislike on it. The viewer's current
 * votes live in the static _listLikeComment and _listDislikeComment lists on
 * CommentListController. Each change is also tracked in the paired lists _listLike/_listUnlike and
 * _listDislike/_listUndislike, where an opposite change cancels an earlier one instead of being
 * added. Both vote handlers edit the counts on the shared CommentHero, mark it as the full-view
 * comment and call RefreshComment. RefreshComment redraws the texts, sprites and avatar, and also
 * refreshes the full board when it shows the same comment.
 */
using I2.Loc;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CommentController : MonoBehaviour
{
    public Text textComment;
    public Text textNameCharacter;
    public Text textNumberLike;
    public Text textNumberDislike;
    public Text textLevelHero;

    public CommentListController _listComment;

    public CommentHero _commentHero;

    public Image _btnLike;
    public Image _btnDisLike;

    public GameObject _labelHot;

    public Sprite[] btnSprite;

    public Image _btnShowFull;

    private bool _isMine;
    public Image _avatar;

    public Sprite[] _spriteAvatar;
    public void SetData()
    {
        RefreshComment();
    }

    /// <summary>
    /// isMine marks this row as the one open in the full view. The button is then faded to half
    /// alpha and mirrored by a negative x scale; otherwise it is restored to full alpha and normal
    /// scale.
    /// </summary>
    public void SetShowFull(bool isMine)
    {
        _isMine = isMine;
        if (isMine)
        {
            _btnShowFull.color = new Color(1f, 1f, 1f, 0.5f);
            _btnShowFull.transform.localScale = new Vector3(-1, 1, 1);

        }
        else
        {
            _btnShowFull.color = new Color(1f, 1f, 1f, 1f);
            _btnShowFull.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    /// <summary>
    /// A click on the row that is already open closes the full board. Otherwise the board opens,
    /// with the flag true only when this comment's userID matches the viewer's own comment. When
    /// the viewer has no comment of their own, the flag is false.
    /// </summary>
    public void OnclickShowFullComment()
    {
        if (_isMine == true)
        {
            _listComment.CloseFullBoard();
            SetShowFull(false);
        }
        else
        {
            if (_listComment._myCommentHero != null && _commentHero.userID == _listComment._myCommentHero.userID)
            {
                _listComment.ShowFullComment(_commentHero, true);
            }
            else
            {

                _listComment.ShowFullComment(_commentHero, false);
            }
        }
    }

    /// <summary>
    /// If the dislike is already set, it is withdrawn. Otherwise any like is withdrawn first, so
    /// the viewer holds at most one vote here, and then the dislike is added. Example: a liked
    /// comment with 3 likes and 1 dislike ends with 2 likes and 2 dislikes.
    /// </summary>
    public void OnclickDislike()
    {
        if (CommentListController._listDislikeComment.Contains(_commentHero.id))
        {
            CommentListController._listDislikeComment.RemoveAll(x => x == _commentHero.id);
            _commentHero.dislikeCount--;
            _btnDisLike.sprite = btnSprite[1];
            // If a dislike is pending, the next check removes it, so the two changes cancel and
            // neither list holds the id. Otherwise an undislike is queued.
            if (!CommentListController._listUndislike.Contains(_commentHero.id) &&
                !CommentListController._listDislike.Contains(_commentHero.id))
            {
                CommentListController._listUndislike.Add(_commentHero.id);

            }
            if (CommentListController._listDislike.Contains(_commentHero.id))
            {
                CommentListController._listDislike.Remove(_commentHero.id);

            }
        }
        else
        {
            if (CommentListController._listLikeComment.Contains(_commentHero.id))
            {
                CommentListController._listLikeComment.RemoveAll(x => x == _commentHero.id);
                _commentHero.likeCount--;
                _btnLike.sprite = btnSprite[1];
                if (!CommentListController._listUnlike.Contains(_commentHero.id) &&
                !CommentListController._listLike.Contains(_commentHero.id))
                {
                    CommentListController._listUnlike.Add(_commentHero.id);

                }
                if (CommentListController._listLike.Contains(_commentHero.id))
                {
                    CommentListController._listLike.Remove(_commentHero.id);

                }
            }

            if (!CommentListController._listDislikeComment.Contains(_commentHero.id))
            {
                // The guard keeps the id from being listed twice.
                CommentListController._listDislikeComment.Add(_commentHero.id);
            }
            _commentHero.dislikeCount++;
            _btnDisLike.sprite = btnSprite[0];

            if (!CommentListController._listDislike.Contains(_commentHero.id) &&
                !CommentListController._listUndislike.Contains(_commentHero.id))
            {
                CommentListController._listDislike.Add(_commentHero.id);

            }
            if (CommentListController._listUndislike.Contains(_commentHero.id))
            {
                CommentListController._listUndislike.Remove(_commentHero.id);

            }
        }

        // Pointing the full-view slot at this comment lets RefreshComment match ids and redraw the
        // full board too.
        _listComment._myCommentHeroShowFull = _commentHero;
        RefreshComment();
    }

    private void RefreshComment()
    {
        textComment.text = _commentHero.content;
        textNameCharacter.text = _commentHero.userName;
        textNumberLike.text = _commentHero.likeCount + string.Empty;
        textNumberDislike.text = _commentHero.dislikeCount + string.Empty;

        // The localized prefix is followed directly by the number, with no separator.
        textLevelHero.text = ScriptLocalization.Get("UIText/txt_AUI_Level") + _commentHero.userLevel;
        if (_listComment._myCommentHeroShowFull != null &&
            _listComment._myCommentHeroShowFull.id == _commentHero.id)
        {
            _listComment.RefreshShowFull();
        }
        // Sprites are read from the static lists rather than local state. Index 0 is the selected
        // look and index 1 the unselected one.
        if (CommentListController._listLikeComment.Contains(_commentHero.id))
        {
            _btnLike.sprite = btnSprite[0];
        }
        else
        {
            _btnLike.sprite = btnSprite[1];
        }
        if (CommentListController._listDislikeComment.Contains(_commentHero.id))
        {
            _btnDisLike.sprite = btnSprite[0];
        }
        else
        {
            _btnDisLike.sprite = btnSprite[1];
        }
        // avatarID indexes _spriteAvatar directly, so it must be within the array bounds.
        _avatar.sprite = _spriteAvatar[_commentHero.avatarID];

    }

    /// <summary>
    /// This mirrors OnclickDislike with the roles swapped. An existing like is withdrawn; otherwise
    /// any dislike is withdrawn and the like is added. Each time, the matching pending change is
    /// queued or cancelled.
    /// </summary>
    public void OnclickLike()
    {
        if (CommentListController._listLikeComment.Contains(_commentHero.id))
        {
            CommentListController._listLikeComment.RemoveAll(x => x == _commentHero.id);
            _commentHero.likeCount--;
            _btnLike.sprite = btnSprite[1];
            if (!CommentListController._listUnlike.Contains(_commentHero.id) &&
                !CommentListController._listLike.Contains(_commentHero.id))
            {
                CommentListController._listUnlike.Add(_commentHero.id);

            }
            if (CommentListController._listLike.Contains(_commentHero.id))
            {
                CommentListController._listLike.Remove(_commentHero.id);

            }
        }
        else
        {
            if (CommentListController._listDislikeComment.Contains(_commentHero.id))
            {
                CommentListController._listDislikeComment.RemoveAll(x => x == _commentHero.id);
                _commentHero.dislikeCount--;
                _btnDisLike.sprite = btnSprite[1];
                if (!CommentListController._listUndislike.Contains(_commentHero.id) &&
                !CommentListController._listDislike.Contains(_commentHero.id))
                {
                    CommentListController._listUndislike.Add(_commentHero.id);

                }
                if (CommentListController._listDislike.Contains(_commentHero.id))
                {
                    CommentListController._listDislike.Remove(_commentHero.id);

                }
            }


            if (!CommentListController._listLikeComment.Contains(_commentHero.id))
            {
                CommentListController._listLikeComment.Add(_commentHero.id);
            }
            _commentHero.likeCount++;
            _btnLike.sprite = btnSprite[0];

            // If an unlike is pending, the new like cancels it below rather than queueing a like.
            if (!CommentListController._listLike.Contains(_commentHero.id) &&
                !CommentListController._listUnlike.Contains(_commentHero.id))
            {
                CommentListController._listLike.Add(_commentHero.id);

            }
            if (CommentListController._listUnlike.Contains(_commentHero.id))
            {
                CommentListController._listUnlike.Remove(_commentHero.id);

            }
        }

        _listComment._myCommentHeroShowFull = _commentHero;
        RefreshComment();
    }
}
