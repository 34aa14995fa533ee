/*
 * Shows three localized intro texts one after another, then loads the Loading scene. The first
 * text is typed out character by character. Each finished text stays for 2.5 seconds and fades out
 * over 1.5 seconds, and then the next one fades in. countTut goes up once per finished text and
 * decides in CompleteFade what comes next, so FinishText and CompleteFade alternate.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;

public class ShowCotTruyen : MonoBehaviour
{
	private int countTut = 0;
	public Text textHT;
	private IEnumerator coroutine;
	private string curText;
	private string FullText;
	private bool isFinish = false;

	private string _texttut1 = "Khi thế gian còn chìm trong bóng tối và ác mộng " +
		"từ thuở sơ khai, vũ trụ chỉ tồn tại duy nhất một thực thể là loài ma đen hollow. " +
		"Một ngày nọ, viên đá thần mang tên Soulstone xuất hiện, ánh sáng rực rỡ của nó đã tạo nên một thế giới đầy màu sắc và sự sống" +
		" - trở thành điểm tựa để mọi sinh mệnh tồn tại. ";

	private string _texttut2 = "Khi thế gian còn chìm trong bóng tối và ác mộng " +
		"từ thuở sơ khai, vũ trụ chỉ tồn tại duy nhất một thực thể là loài ma đen hollow. " +
		"Một ngày nọ, viên đá thần mang tên Soulstone xuất hiện, ánh sáng rực rỡ của nó đã tạo nên một thế giới đầy màu sắc và sự sống" +
		" - trở thành điểm tựa để mọi sinh mệnh tồn tại. ";

	private string _texttut3 = "Khi thế gian còn chìm trong bóng tối và ác mộng " +
		"từ thuở sơ khai, vũ trụ chỉ tồn tại duy nhất một thực thể là loài ma đen hollow. " +
		"Một ngày nọ, viên đá thần mang tên Soulstone xuất hiện, ánh sáng rực rỡ của nó đã tạo nên một thế giới đầy màu sắc và sự sống" +
		" - trở thành điểm tựa để mọi sinh mệnh tồn tại. ";

	void Start ()
	{
		ShowTextTut ();
	}

	void ShowTextTut ()
	{
		textHT.text = ScriptLocalization.Get ("Tutorial/Tutorial_CT_0");
		coroutine = ShowTextTuTu ();
		StartCoroutine (coroutine);
	}

	IEnumerator ShowTextTuTu ()
	{
		FullText = textHT.text;
		// Shows growing prefixes up to one character short of the whole text, then sets the whole
		// text. The tiny wait still yields for at least one frame, so about one character appears
		// per frame.
		for (int i = 0; i < FullText.Length; i++) {
			curText = FullText.Substring (0, i);
			textHT.text = curText;
			yield return new WaitForSeconds (.00001f);
		}
		textHT.text = FullText;
		FinishText ();
	}

	void FinishText ()
	{
		if (coroutine != null) {
			StopCoroutine (coroutine);
		}
		// The count is 1 after the first text, 2 after the second and 3 after the third. At 3,
		// CompleteFade loads the scene.
		countTut++;
		this.Invoke ("AfterFinishText", 2.5f);
	}

	void AfterFinishText ()
	{
		CancelInvoke ("AfterFinishText");
		// Fading to transparent white also sets the text's colour to white for the fade-in that
		// follows.
		textHT.DOColor (new Color (1f, 1f, 1f, 0), 1.5f).SetEase (Ease.Linear).OnComplete (CompleteFade);
	}

	void CompleteFade ()
	{
		if (countTut == 1) {
			textHT.text = ScriptLocalization.Get ("Tutorial/Tutorial_CT_1");
			textHT.DOColor (new Color (1f, 1f, 1f, 1), 1.5f).SetEase (Ease.Linear).OnComplete (FinishText).SetDelay (0.2f);
		} else if (countTut == 2) {
			textHT.text = ScriptLocalization.Get ("Tutorial/Tutorial_CT_2");
			textHT.DOColor (new Color (1f, 1f, 1f, 1), 1.5f).SetEase (Ease.Linear).OnComplete (FinishText).SetDelay (0.2f);
		} else {
			// Before loading, the stage is set to -1 and the team to hero 0 in the first slot and
			// -1 in the other two.
			GameManager.indexLoading = 1;
			GameManager.stage = -1;
			GameManager.heroesBattle = new int[] { 0, -1, -1 };
			SceneManager.LoadScene ("Loading");
		}
	}
}
