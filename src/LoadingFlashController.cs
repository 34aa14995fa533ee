/*
 * Runs a scene transition by tweening wall panels with DOTween. Types 0 and 2 slide every wall to
 * local x 0 in 0.4 seconds, closing the screen, and then load a scene after 0.5 seconds. Type 1
 * opens the screen instead: even-indexed walls move to x 2000 and odd ones to -2000 over 0.5
 * seconds.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class LoadingFlashController : MonoBehaviour
{
    public int type;

    public GameObject[] Wall;
    // Start is called before the first frame update
    void Start()
    {
        if (type == 1)
        {
            Move();
        }else if(type == 2)
        {
            Move();
            Invoke("LoadSceneMapExtension", 0.5f);
        }
        else
        {
            // Any type other than 1 or 2 closes the walls and loads SelectMap.
            Move();
            Invoke("LoadSceneSelectMap", 0.5f);
        }
    }

    void LoadSceneSelectMap()
    {
        SceneManager.LoadScene("SelectMap");
    }


    void LoadSceneMapExtension()
    {
        // indexPickStage is reset to -1 before MapExtension loads.
        GameManager.indexPickStage = -1;
        SceneManager.LoadScene("MapExtension");
    }

    public void Move()
    {
        if (type == 0 || type == 2)
        {

            for (int i = 0; i < Wall.Length; i++)
            {
                Wall[i].transform.DOLocalMoveX(0f, 0.4f, false).
                    SetEase(Ease.InOutSine);
            }
        }
        else
        {

            for (int i = 0; i < Wall.Length; i++)
            {
                if (i % 2 == 0)
                {
                    Wall[i].transform.DOLocalMoveX(2000f, 0.5f, false).
                        SetEase(Ease.InOutSine);
                }
                else
                {
                    Wall[i].transform.DOLocalMoveX(-2000f, 0.5f, false).
                        SetEase(Ease.InOutSine).OnComplete(() =>
                        {
                            // The first odd-indexed wall whose tween finishes destroys the whole
                            // transition object.
                            DestroyTransition(i);
                        });
                }
            }
        }

    }

    private void DestroyTransition(int index)
    {
        Destroy(gameObject);
    }
}
