using UnityEngine;
using UnityEngine.UI;

//in a match's kick: the player's own goal, or his assist (a pass or a dribble), shown a moment
public class GoalOrAssistView : MonoBehaviour
{
	bool _isGoal;
	bool _isPass;
	bool _isDribble;

	public static GoalOrAssistView create (bool isGoal, bool isPass, bool isDribble)
	{
		GameObject prefab = Resources.Load<GameObject> ("ui/GoalOrAssistView");
		GoalOrAssistView view = GameObject.Instantiate (prefab).GetComponent<GoalOrAssistView> ();
		view._isGoal = isGoal;
		view._isPass = isPass;
		view._isDribble = isDribble;
		return view;
	}

	void Start ()
	{
		string key = _isGoal ? "goal" : _isPass ? "pass" : _isDribble ? "dribble" : "assist";
		transform.Find ("Panel/Text").GetComponent<Text> ().text = LM.getText (key);
		Destroy (gameObject, 2);
	}
}
