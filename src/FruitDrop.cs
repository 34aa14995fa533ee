/*
 * Hero-only pickup: when a collider tagged Hero enters its 2D trigger, it raises EatFruit with
 * that hero's Actor, hides itself and plays the heal sound.
 */
using UnityEngine;
using Framework.Character;
using DarkTonic.MasterAudio;
using TelraNor.EventSystem;

public class FruitDrop : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D _target) {
		if(_target.gameObject.tag == "Hero"){
			EventManager.TriggerEvent("EatFruit", _target.GetComponent<Actor>(), null);
			gameObject.SetActive(false);
			MasterAudio.PlaySound("GamePlaySFX",1f, null,0.0f,"heal",null,false,false);
		}
	}
}
