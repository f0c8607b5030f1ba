/*
 * Debug view that builds a PlayerPosForPass layout and draws its grids as sprites on a 720×1280
 * panel. Every grid is placed fully transparent, then the ball grid is coloured white, friend
 * grids green and enemy grids red. Pressing Space or clicking rebuilds the layout after destroying
 * the previous sprites.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestPos : MonoBehaviour
{
    public GameObject gridPrefab;
    private float screenWidth = 720f;//生成面板的宽度
    private float screenHeight = 1280f;//生成面板的高度
    private int numW = 50;//纵向的个数
    private int numH = 50;//横向的个数
    List<GameObject> objList = new List<GameObject>();

    // Use this for initialization
    void Start()
    {
        generate();
    }

    void generate()
    {
        // Old sprites are destroyed first, and createGrids then replaces the list.
        for(int i = 0; i < objList.Count; i++)
        {
            Destroy(objList[i]);
        }
        var p = new PlayerPosForPass(2, 3, new LevelData(), 3);
        createGrids(p);

        getGrid(p.bGrid).GetComponentInChildren<SpriteRenderer>().color = Color.white;
        for (int i = 0; i < p.friendGrids.Count; i++)
        {
            getGrid(p.friendGrids[i]).GetComponentInChildren<SpriteRenderer>().color = Color.green;
        }
        for (int i = 0; i < p.enemeyGrids.Count; i++)
        {
            getGrid(p.enemeyGrids[i]).GetComponentInChildren<SpriteRenderer>().color = Color.red;
        }
    }
    /// <summary>
    /// 生成网格
    /// </summary>
    private void createGrids(PlayerPosForPass S)
    {
        objList = new List<GameObject>();
        var grids = S.grids;




        grids.ForEach(p =>
        {
            //根据生成的横纵坐标，计算第一个球员的位置
            var worldX = p.pos.x * screenWidth/2;
            var worldY = -(p.pos.z * screenHeight - screenHeight/2);

            //进行球员克隆生成        
            var go = Instantiate<GameObject>(this.gridPrefab);
            // Passing false keeps local values, so the position below is relative to this panel.
            go.transform.SetParent(this.transform, false);
            go.transform.localPosition = new Vector3(worldX, worldY, 0);
            go.transform.localScale = Vector3.one * 0.8f;
            go.GetComponentInChildren<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
            objList.Add(go);


        });
    }

    GameObject getGrid(PosGrid p)
    {
        // This relies on p.index matching the order of S.grids, since objList is filled in that
        // order.
        return objList[p.index];
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            generate();
        }
        if (Input.GetMouseButtonDown(0))
        {
            generate();
        }
    }
}
