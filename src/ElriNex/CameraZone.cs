/*
 * Editor-only helper that each Update projects viewport points of this object's Camera onto the
 * ground plane y = 0 and draws the visible area as a yellow outline, plus a line from the view
 * centre to the top edge. Start disables it outside the editor.
 */
using UnityEngine;


[ExecuteInEditMode]
public class CameraZone : MonoBehaviour
{
	public GameObject door;

	
	void Start ()
	{	
		if(!Application.isEditor){
			this.enabled = false;
		}
	}
	
	void OnValide(){
		if(this.gameObject.GetComponent<Camera>()!=null){
			Update();
		}			
	}
	
	
	void Update ()
	{
		//中心视口
		Vector3 leftTopProt = viewPortToWorldPos(new Vector3(0.5f,0.5f,0f));
		Vector3 leftBotProt = viewPortToWorldPos(new Vector3(0f,0f,0f));
		Vector3 rightTopProt = viewPortToWorldPos(new Vector3(0f,1f,0f));
		Vector3 rightBotProt = viewPortToWorldPos(new Vector3(1f,1f,0f));
		Vector3 leftBotProt1 = viewPortToWorldPos(new Vector3(1f,0f,0f));
		
		//控制区域
		Vector3[] lins = new Vector3[]{leftBotProt,
									   rightTopProt,
									   rightBotProt,
									   leftBotProt1,
										leftBotProt
									};
		
		Debug.DrawLine(lins[0],lins[1],Color.yellow);
		Debug.DrawLine(lins[1],lins[2],Color.yellow);
		Debug.DrawLine(lins[2],lins[3],Color.yellow);
		Debug.DrawLine(lins[3],lins[4],Color.yellow);
		
		
		
		//画出拉近停止范围
		Debug.DrawLine(viewPortToWorldPos(new Vector3(0.5f,0.5f,0f)),viewPortToWorldPos(new Vector3(0.5f,1.0f,0f)),Color.yellow);
		
		
		
	}
	
	
	Vector3 viewPortToWorldPos(Vector3 viewPort){
		Ray ray = this.gameObject.GetComponent<Camera> ().ViewportPointToRay(viewPort);   
		Plane p = new Plane(Vector3.up,Vector3.zero);
		float distance =  - 1f;
		// Raycast's bool result is not checked, so the point at whatever distance it writes is
		// returned even when the ray does not hit the plane ahead.
		p.Raycast(ray, out distance);
		 return ray.GetPoint(distance);
	}
}
