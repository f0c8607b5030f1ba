using UnityEngine;

//an object of the career that goes when the career is quit
public class FZB : MonoBehaviour
{
	public static FZB instance;

	void Awake()
	{
		instance = this;
	}

	public void destroy()
	{
		Destroy(gameObject);
		instance = null;
	}
}
