/*
 * Draws a two-point LineRenderer that fades from startColor to transparentColor, with its texture
 * scrolling along the line every frame and its tiling set from the line's length and direction.
 */
using UnityEngine;

public class DashLine : MonoBehaviour
{
    public float scrollSpeed = 2f;
    private string _mainTex = "_MainTex";

    public  float scaleSize = 5;
    private Material lineRenderMat;
    private LineRenderer _lineRender;

    private float _curretnSpd;

    public Color startColor = new Color(1, 1, 1, 1);
    public Color transparentColor = new Color(1, 1, 1, 0);




    void Awake() {
        _lineRender = this.GetComponent<LineRenderer>();
        lineRenderMat = _lineRender.material;
    }

    
    void Update() {

        if (lineRenderMat != null) {

            _curretnSpd = scrollSpeed;

            // The offset grows with Time.time, so the dash pattern scrolls toward negative U by
            // scrollSpeed in UV units per second.
            Vector2 offset = new Vector2(-Time.time * _curretnSpd, 0);
            lineRenderMat.SetTextureOffset(_mainTex, offset);
        }
               

    }


    public void setPos(Vector3 p1, Vector3 p2) {


        _lineRender.SetPosition(0, p1);
        _lineRender.SetPosition(1, p2);

        _lineRender.SetColors(startColor, transparentColor);


        float dis = Vector3.Distance(p1, p2);

        float angle1 = Vector3.Angle(p2-p1, Vector3.forward);
        float angle2 = Vector3.Angle(p2 - p1, Vector3.back);

        float minAngle =Mathf.Min(Mathf.Abs(angle1), Mathf.Abs(angle2));
    

       // The scale runs from 0 along the Z axis to 1 perpendicular to it; e.g. dis 4, scaleSize 5
       // and a perpendicular line give a tiling of 4*5*0.5*2 = 20.
       float scale =minAngle/90;
        

        lineRenderMat.mainTextureScale = new Vector2(dis*scaleSize* 0.5f* (1+scale), 1);

    }







}
