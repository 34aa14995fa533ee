/*
 * Flies a resource icon to a point, then plays a sound, calls RunText on _systemMission when stt
 * is 0, and destroys the icon.
 */
using UnityEngine;
using DG.Tweening;

public class ResourcesFly : MonoBehaviour {
	public int type;
	public int stt;
	public SystemMissionController _systemMission;
	/// <param name="posFly">Entree la position a arrive</param>
	public void Fly(Vector2 posFly){
		// SetSpeedBased turns 600 into units per second, so farther targets take longer.
		this.transform.DOMove (posFly, 600f).SetEase (Ease.OutQuad).SetSpeedBased ().SetDelay (0.1f).OnComplete (delegate()
			{
				DestroyObject();
			});

	}

	void DestroyObject(){
		DarkTonic.MasterAudio.MasterAudio.PlaySound ("UISFX", 1f, null, 0f, "coinChange");
		if (stt == 0) {
			_systemMission.RunText (type);
		}
		Destroy (gameObject);
	}
}
