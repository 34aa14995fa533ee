/*
 * Makes a collectible rune. On start it sets its status effect's duration from a support talent
 * level, and when a hero or pet touches it, it raises pickup events and hides itself.
 */
using UnityEngine;

public class RuneController : MonoBehaviour
{
	public GameObject Status;

    public GameObject EffRune;

    public GameObject textRune;

    public bool _autoSetDuration = true;

    private float duration;

    private void Start()
    {
        if (this._autoSetDuration && this.Status != null)
        {
            // Duration is 9 plus 4 per level, so level 2 gives 17.
            duration = 9 + (int)GameManager.levelTalentSupportFake[2] * 4;
            this.Status.GetComponent<Framework.Status.BaseStatus>().Duration = duration;
        }
    }

    private void OnTriggerEnter2D(Collider2D _target)
    {
        if (_target.CompareTag("Hero") || _target.CompareTag("Pet"))
        {
            EventManager.TriggerEvent("EatRune", GetComponent<RuneController>(), null);
            EventManager.TriggerEvent("MissionSystem", 48, 1);
            EventManager.TriggerEvent("CollectRune", null, null);
            this.gameObject.SetActive(false);
        }
    }
}
