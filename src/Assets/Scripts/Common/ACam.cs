/*
 * Turns viewport points into points on the ground plane y = 0 and maps normalized ratio
 * coordinates to world positions measured back from the door. Level settings are looked up on
 * every access, so a change of GameSession.level takes effect at once. init() caches the world z
 * of the bottom-left and top-right viewport corners. screenSize and ratioToPos rebuild the visible
 * ground area each time they are read, so they follow camera moves without any refresh call.
 * Subclasses can override the x limits, minZ, putBall and isCornorCam.
 */
using UnityEngine;

public class ACam : ABaseCam {

    const float doorOffset = 2f;
	protected float _minX;
	protected float _maxX;
	protected float _minZ;
	protected float _maxZ;
	public GameObject door;
	public GameObject ball;

	protected float _camMaxZ;//cam最大viewport点的世界坐标z
	protected float _camMinZ;//cam最小viewport点的世界坐标z

    /// <summary>
    /// In a replay session both the Camera component and this script are switched off, so this
    /// camera neither renders nor runs its Update-style logic.
    /// </summary>
    void Awake(){
        if (GameSession.isReplay)
        {
            GetComponent<Camera>().enabled = false;
            this.enabled = false;
        }
	}

	/// <summary>
	/// Casts a ray through the viewport point and takes the point where it meets the horizontal
	/// plane through the origin. The bool result of Raycast is not checked, so the returned point
	/// is simply the ray at the distance Raycast reports.
	/// </summary>
	protected Vector3 getWorldPosByViewPort(Camera cam,Vector3 point){		
		Plane plane = new Plane(Vector3.up, Vector3.zero);
		Ray ray = cam.ViewportPointToRay(point);
		float enter = 0.0f;
		plane.Raycast (ray, out enter);  
		Vector3 p = ray.GetPoint(enter);
		return p;
	}

	/// <summary>
	/// do this after ball and door ready
	/// </summary>
	public virtual void init(){
        // Viewport (1,1) is the top-right corner and (0,0) the bottom-left, giving the far and
        // near z of the visible ground for a camera looking down the z axis.
        _camMaxZ = viewPortToWorldPos(new Vector3(1f, 1f, 0f)).z;
        _camMinZ = viewPortToWorldPos(new Vector3(0f, 0f, 0f)).z;
    }
    /// <summary>
    /// Distance trimmed from the far edge of the visible depth in screenSize. It is 0 for pass or
    /// dribble levels, 4 for any non-default camera type, and 12 otherwise.
    /// </summary>
    public float doorOffsetDis
    {
        get
        {
            if (data.isPass || data.isDribble) return 0;
            if (data.camType != default(CamType)) return 4;
            return 12f;
        }
    }
    private Vector3 viewPortToWorldPos(Vector3 vp)
    {
        return getWorldPosByViewPort(GetComponent<Camera>(), vp);
    }
    /// <summary>
    /// On pass or dribble levels the reference point is the top-centre of the view on the ground,
    /// not the door object, so the door field is not read there.
    /// </summary>
    private Vector3 doorPos { get
        {
            if (levelData.isPass || levelData.isDribble)
            {
                return viewPortToWorldPos(new Vector3(0.5f, 1f, 0f));
            }
            return door.transform.position;
        } }
    //以door为原点
    private Vector2 screenSize
    {
        get
        {
            Vector3 start = viewPortToWorldPos(new Vector3(0, 0, 0f));
            Vector3 end = viewPortToWorldPos(new Vector3(1f, 1f, 0f));

            if (data.camType == CamType.LEFT_CORNOR)
            {
                start = viewPortToWorldPos(new Vector3(1f, 0, 0f));
                end = viewPortToWorldPos(new Vector3(0, 1, 0f));
            }
            else if (data.camType == CamType.RIGHT_CORNOR)
            {
                start = viewPortToWorldPos(new Vector3(0, 1, 0f));
                end = viewPortToWorldPos(new Vector3(1, 0, 0f));
            }
            float z = end.z - start.z;
            float w = end.x - start.x;

            z -= doorOffsetDis;

            // Side cameras ignore the values above: depth runs from the door to the bottom-centre
            // of the view, and width is the length of the top edge.
            if(data.camType == CamType.LEFT_SIDE || data.camType == CamType.RIGHT_SIDE)
            {
                z = (doorPos - viewPortToWorldPos(new Vector3(0.5f, 0, 0f))).magnitude;
                w = (viewPortToWorldPos(new Vector3(1, 1, 0f)) - viewPortToWorldPos(new Vector3(0, 1, 0f))).magnitude;
            }
            return new Vector2(w, z);
        }
    }
    private Vector3 camCenterPos
    {
        get
        {
            Vector3 p = viewPortToWorldPos(new Vector3(0.5f, 0.5f, 0f));
            return p;
        }
    }

    private LevelData data
    {
        get
        {
            return LevelManager.instance.getDataByLevel(GameSession.level);
        }
    }

    /// <summary>
    /// world.x is a ratio of half the width around the camera centre, and world.z a ratio of the
    /// depth measured back from the door. Example: screenSize (20, 30) and world (0.5, 0, 0.4) give
    /// x = 5 and z = 12, so pos = (centre.x + 5, 0, door.z - 12).
    /// </summary>
    public Vector3 ratioToPos(Vector3 world)
    {
        float x = world.x * screenSize.x * 0.5f;
        float z = screenSize.y * world.z;

        Vector3 pos = new Vector3(x + camCenterPos.x, 0f, doorPos.z - z);
        // Side cameras instead rotate the offset (x, 0, -z) by 20 degrees about y, one way for
        // left and the other for right, and add it to the door position.
        if(data.camType == CamType.LEFT_SIDE)
        {
            pos = doorPos + (Quaternion.Euler(0, 20, 0) * new Vector3(x, 0, -z));
        }
        else if (data.camType == CamType.RIGHT_SIDE)
        {
            pos = doorPos + (Quaternion.Euler(0, -20, 0) * new Vector3(x, 0, -z));
        }
        return pos;
    }

    
    /// <summary>
    /// The base version ignores z and returns the stored limit; overrides can make the limit depend
    /// on depth.
    /// </summary>
    public virtual float getMaxX(float z){
		return _maxX;
	}

	public virtual float getMinX(float z){
		return _minX;
	}

	public virtual float minZ{
		get{ return _minZ;}
	}

	public float camMaxZ{
		get{ return _camMaxZ;}
	}

	public float camMinZ{
		get{ return _camMinZ;}
	}

	public virtual void putBall(GameObject door,GameObject ball){

	}

    protected LevelData levelData
    {
        get
        {
            return LevelManager.instance.getDataByLevel(GameSession.level);
        }
    }

    public virtual bool isCornorCam
    {
        get
        {
            return false;
        }
    }
}
