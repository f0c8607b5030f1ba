using UnityEngine;
using UnityEngine.SceneManagement;

public class StartView : MonoBehaviour {
	void Start() {
		Application.targetFrameRate = GameConfig.FRAME_RATE;
	}
	public void goChallenge() {
		ChooseMissionView.create();
	}
	public void goAcademy() {
		new StartAcademyCommand().excute();
	}

}
