/*
 * Drives a scripted dribble run in which the player and ball are moved by DOTween along a randomly
 * generated chain of waypoints, with defenders spawned beside some of them. Start fixes the ball
 * to the player, picks the defender node indices, builds the path from them and spawns the
 * defenders, then waits one frame before the first leg. Each leg is tweened. On arrival
 * onNodeReach either starts the next leg or, after a defender node, pauses play and shows a
 * DSlider whose result continues the run or calls onLose. Reaching the last node calls onSucess,
 * and LateUpdate meanwhile adds a hand-rolled vertical bounce to the ball and the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Linq;

public class DribblingAI : BaseAI
{
    /// <summary>
    /// Passed to each DSlider as goodRatio and slowRatio when it is created.
    /// </summary>
    public float dSliderGoodRatio = 0.1f;
    public float dSliderSlowRatio = 0.5f;
    /// <summary>
    /// Ground waypoints. Index 0 is the start position, and _index points at the node currently
    /// being moved toward.
    /// </summary>
    public List<Vector3> path = new List<Vector3>();
    /// <summary>
    /// Horizontal movement speed. Each leg lasts its length divided by this, so a 2.4 unit leg
    /// takes 0.6 s.
    /// </summary>
    private float speed = 4;
    /// <summary>
    /// Distance the ball is kept ahead of the player along the direction of travel.
    /// </summary>
    private float ballOffset = 0.5f;
    /// <summary>
    /// Sideways distance of a defender from its node. Slide tacklers use 1.3 times this.
    /// </summary>
    private float defenderOffset = 1.2f;
    /// <summary>
    /// Overwritten in Start by the level's enemy count, and may be lowered to fit the node count.
    /// </summary>
    public int defenderNum = 3;
    private float _ballTall;
    private Randomor _randomor;
    private List<GameObject> circles = new List<GameObject>();
    private List<int> defenderDexArr = new List<int>();
    private List<GameObject> defenders = new List<GameObject>();
    private Tween _tween;
    private int _index;
    private Vector3 _targetBallPos;
    /// <summary>
    /// Number of sliders passed so far, handed to DSlider.create.
    /// </summary>
    private int _passedNum = 0;
    private GameObject _currentDefender;
    /// <summary>
    /// Vertical velocities integrated in LateUpdate. Setting either to a positive value makes the
    /// ball or the player hop.
    /// </summary>
    private float spdYBall;
    private float spdYPlayer;
    private int sucessTime = 0;
    /// <summary>
    /// Defender index of the last slide tackler. Starting at -2 lets defender 0 be one, and the
    /// later check stops two consecutive defenders from both using it.
    /// </summary>
    private int _useSlideTacleDex = -2;
    private float maxDis = 6f;

    // Start is called before the first frame update
    void Start()
    {
        var leagueVO = CookieForLeague.currentLeagueData;        
        _randomor = new Randomor(Randomor.randomSeed);
        // Until success or loss the ball is driven by tweens, not physics: it is kinematic, has no
        // collider, sits on a ground-only layer and ignores wind.
        GameSession.instance.shooted = true;
        GameSession.instance.HoldingBallTeamMate = gameObject;
        _ballTall = _ball.GetComponent<Collider>().bounds.size.y / 2;
        _ball.GetComponent<Rigidbody>().isKinematic = true;
        _ball.GetComponent<Collider>().enabled = false;
        _ball.layer = LayerMask.NameToLayer("onlyCollideGround");
        _ball.GetComponent<Ball>().affectByWind = false;
        // The player starts on the ground directly under the ball.
        var pos = _ball.transform.position;
        pos.y = 0;
        transform.position = pos;
        LevelData data = LevelManager.instance.getDataByLevel(GameSession.level);
        this.defenderNum = data.enemeys.Count;
        // Random extra nodes beyond the defender count. initDenfenderDex needs at least two more
        // nodes than defenders.
        var nodeNum = this.defenderNum + _randomor.Range(2, 5);
        // Defender indices must exist before getPath, which lengthens the legs leaving defender
        // nodes, and before createDefenders.
        initDenfenderDex(nodeNum);
        path = getPath(transform.position, nodeNum);
        createDefenders();
        GetComponent<BasePlayer>().disableAni = true;

        new InitDribblingAIAiblity().InitDribblingAI(this);

        // Movement begins one frame later, after the ability setup above.
        StartCoroutine(checkCanStartMove());
    }

    IEnumerator checkCanStartMove() {
        while (true) {
            yield return null;
            startMove();
            break;
        }
    }

    private void startMove()
    {
        // getPath can stop early at the far edge. With only the start node there is no leg to run.
        if (path.Count <= 1) {
            return;
        }
        // Keeping _index at 1 also keeps LateUpdate's vertical simulation off for this first leg.
        _index = 1;
        transform.position = path[0];        
        transform.rotation = Quaternion.LookRotation(path[1] - path[0]);
        var b = transform.rotation * Vector3.forward;
        var targetBallPos = b.normalized * ballOffset + transform.position;
        targetBallPos.y = _ballTall;
        _ball.transform.position = targetBallPos;
        moveToNextNode();
    }

    public void moveToNextNode()
    {  
        // The target is flattened to the player's current height, so the leg time depends on
        // horizontal distance only.
        var target = path[_index];
        target.y = transform.position.y;        
        Vector3 dir = target - transform.position;
        var dis = dir.magnitude;
        float time = dis / speed;
        // At this point _currentDefender still holds the defender met at the previous node. It is
        // replaced at the end of this method.
        bool isUseSlideTacke = _currentDefender != null && _currentDefender.GetComponent<DefendDribblingAI>().useSlideTacke;
        // The leg leaving a defender node, after the player has beaten that defender, runs 25%
        // faster. If that defender slide tackles and the turn is under 15 degrees, the player
        // jumps with an upward speed of 3.
        if (defenderDexArr.IndexOf(_index - 1) >= 0)
        {
            time *= 0.75f;
            Debug.Log(Vector3.Angle(transform.forward, dir));
            if (isUseSlideTacke && Mathf.Abs(Vector3.Angle(transform.forward, dir)) < 15) {
                _ani.playAni("dribbleJump", false, () => {
                    _ani.playAni("run", true);
                });
                spdYPlayer = 3;
            } else {
                _ani.playAni("run", true);
            }            
        }
        else
        {
            // The approach to a defender uses the dribble animation, and other legs use a slow
            // run.
            if (defenderDexArr.IndexOf(_index) >= 0)
            {
                _ani.playAni("dribble_run", true);
            }
            else
            {
                _ani.playAni("slow_run", true);
            }            
        }
        transform.DORotate(Quaternion.LookRotation(dir).eulerAngles, 0.05f);
        // Only the X tween is stored: its progress drives the ball spin and its completion calls
        // onNodeReach. The Z tween has the same duration and ease, so both finish together.
        _tween = transform.DOMoveX(target.x, time).SetEase(Ease.Linear).OnComplete(onNodeReach).OnUpdate(onMoveUpdate);
        transform.DOMoveZ(target.z, time).SetEase(Ease.Linear);  

        var posBall = _ball.transform.position;
        posBall.y = _ballTall;
        _ball.transform.position = posBall;
        // The ball aims ballOffset past the node along this leg, so it is still ahead of the
        // player on arrival.
        var ballTargetPos = target + dir.normalized * ballOffset + Vector3.up * _ballTall;
        _targetBallPos = ballTargetPos;
        var ballease = Ease.InSine;
        // This equals 3 when the jump branch ran above. The ball then gets a fast-start ease and
        // its own hop of 3.5.
        if(spdYPlayer == 3)
        {
            ballease = Ease.OutSine;
            spdYBall = 3.5f;
        }
        _ball.transform.DOMoveX(ballTargetPos.x, time).SetEase(ballease);
        _ball.transform.DOMoveZ(ballTargetPos.z, time).SetEase(ballease);
        
        // If the node being approached holds a defender, that defender is activated with the leg
        // time and becomes current. The Count check covers indices for which createDefenders
        // spawned nothing.
        var defenderIndex = defenderDexArr.IndexOf(_index);
        if (defenderIndex >= 0 && defenderIndex < defenders.Count)
        {
            defenders[defenderIndex].GetComponent<DefendDribblingAI>().active(time);
            _currentDefender = defenders[defenderIndex];
        }
        else
        {
            _currentDefender = null;
        }
    }

    private void staggerRun() {
        _ani.playAni("stagger", false, () => {
            GetComponent<BasePlayer>().run();
        });
    }

    private void onNodeReach()
    {        
        // After the increment, _index - 1 is the node just reached.
        if (_index < path.Count - 1)
        {            
            _index += 1;            
            // Reaching a defender node holds the run until the slider resolves.
            if (defenderDexArr.IndexOf(_index - 1) != -1)
            {
                createDSlider();
            }
            else
            {
                moveToNextNode();
            }
        }
        else
        {
            onSucess();
        }
    }

    private void createDSlider()
    {
        // These flags stop LateUpdate's bounce and pause the animation while the slider is up. The
        // callback restores them before it branches.
        GameSession.instance.dribblingPaused = true;
        GameSession.instance.shooted = false;
        _ani.paused = true;          
        var ds = DSlider.create(transform, _passedNum, (p) =>
        {
            GameSession.instance.dribblingPaused = false;
            GameSession.instance.shooted = true;
            _ani.paused = false;            
            // On a pass the next leg starts first, and only then are _passedNum and the success
            // count raised.
            if (p)
            {                                       
                moveToNextNode();
                _passedNum += 1;
                showHitBallEffect();
            }
            else
            {
                onLose();
            }
        });
        // The ratios are set on the returned slider right after it is created.
        ds.goodRatio = dSliderGoodRatio;
        ds.slowRatio = dSliderSlowRatio;
    }

    private void onSucess()
    {
        Debug.Log("success");
        _ani.paused = false;
        this.setAI<PlayerRestAI>();
        // Hands control to PlayerRestAI, moves the player forward at 5, and releases the ball to
        // physics rolling forward at 4.
        GetComponent<Rigidbody>().velocity = transform.forward * 5;
        GameSession.instance.isWin = true;
        _ball.GetComponent<Rigidbody>().isKinematic = false;
        _ball.GetComponent<Collider>().enabled = true;        
        _ball.GetComponent<Rigidbody>().velocity = transform.forward * 4;
    }

    private void onLose()
    {
        Debug.Log("lose");        
        GetComponent<BasePlayer>().disableAni = false;
        // The player is thrown forward at speed * 1.8 = 7.2 and switches to the stagger AI.
        GetComponent<Rigidbody>().velocity = transform.forward * speed * 1.8f;
        this.setAI<PlayerStagger>();
        SoundManager.playSound(SoundManager.instance.bodyHitBallSound);
        // The ball is knocked away from the defender that stopped the player. Its direction is
        // turned randomly by up to 30 degrees either way and flattened, it travels at 3 to 4.5
        // units per second, and its physics and ball layer are restored.
        if (_currentDefender != null)
        {            
            Vector3 dif = transform.position - _currentDefender.transform.position;
            dif = Quaternion.Euler(0, _randomor.Range(-30f, 30f), 0) * dif;
            dif.y = 0;            
            _ball.GetComponent<Collider>().enabled = true;
            _ball.GetComponent<Rigidbody>().isKinematic = false;
            _ball.layer = LayerMask.NameToLayer("ball");
            _ball.GetComponent<Rigidbody>().velocity = dif.normalized * _randomor.Range(3, 4.5f);
        }               
        GameSession.instance.isLose = true;
    }

    private void onMoveUpdate() {        
        // Spin slows as the leg progresses but never drops below a floor of 0.3, or 0.7 against a
        // slide tackler. Halfway, 800 * max(0.3, 0.5) = 400 degrees per second; at the end of the
        // leg it is 240, or 560 with a slide tackler.
        float effectT = _currentDefender != null && _currentDefender.GetComponent<DefendDribblingAI>().useSlideTacke ? 0.7f : 0.3f;
        var ballRoundSpeed = 800 * Mathf.Max(effectT, 1 - _tween.ElapsedPercentage());
        _ball.transform.Rotate(Vector3.right, Time.deltaTime * ballRoundSpeed, Space.Self);
    }

    private void onBallUpdate()
    {
        
    }   

    private void LateUpdate()
    {
        updateBallY();
        updatePlayerY();
    }

    private void updateBallY()
    {
        // There is no vertical motion on the first leg or while a slider is open.
        if (_index <= 1)
        {
            return;
        }
        if (GameSession.instance.dribblingPaused)
        {
            return;
        }
        var ballTrans = _ball.transform;
        // Gravity of 9.8 is doubled and so is the step, so the bounce runs faster than real time.
        spdYBall += -9.8f * Time.deltaTime * 2;
        ballTrans.position += new Vector3(0, spdYBall * Time.deltaTime * 2, 0);
        var pos = ballTrans.position;
        if (pos.y < _ballTall)
        {
            pos.y = _ballTall;
            ballTrans.position = pos;
            // On touching the ground the ball is clamped to its resting height, sent upward and
            // loses 20% of its speed per bounce, so 3.5 becomes 2.8 and then 2.24. A speed of 0.01
            // or less becomes zero.
            if (spdYBall < 0)
            {
                spdYBall *= -1;
            }
            spdYBall *= 0.8f;
            if (spdYBall <= 0.01f)
            {
                spdYBall = 0;
            }
        }
    }

    private void updatePlayerY()
    {
        if (_index <= 1)
        {
            return;
        }
        if (GameSession.instance.dribblingPaused)
        {
            return;
        }
        var playerTrans = transform;
        spdYPlayer += -9.8f * Time.deltaTime * 2;
        playerTrans.position += new Vector3(0, spdYPlayer * Time.deltaTime * 2, 0);
        var pos = playerTrans.position;
        // Unlike the ball, the player lands at y = 0 without bouncing.
        if (pos.y < 0)
        {
            pos.y = 0;
            playerTrans.position = pos;
            if (spdYPlayer < 0)
            {
                spdYPlayer = 0;
            }            
        }
    }

    /// <summary>
    /// Debug helper that places a marker above each waypoint, red where a defender stands.
    /// </summary>
    private void createCircles() {
        GameObject preCircle = Resources.Load<GameObject>("debug/DribbleDebugCircle");
        for (int i = 0; i < path.Count; i++) {
            var cicle = Instantiate(preCircle);
            cicle.transform.position = path[i] + Vector3.up * 0.2f;
            circles.Add(cicle);
            if (defenderDexArr.IndexOf(i) != -1) {
                cicle.GetComponentInChildren<SpriteRenderer>().color = Color.red;
            }
        }
    }

    private void initDenfenderDex(int nodeNum) {
        // Defenders can only use nodes 2 through nodeNum - 1, so their count is capped at nodeNum
        // - 2.
        if (defenderNum > nodeNum - 2) {
            Debug.LogWarning("error");
            this.defenderNum = nodeNum - 2;
        }
        List<int> resArr = new List<int>();
        for (int i = 2; i < nodeNum; i++) {
            resArr.Add(i);
        }
        for (int i = 0; i < defenderNum; i++) {
            if (resArr.Count <= 0) {
                break;
            }
            int n = 0;
            // The first defender takes the highest candidate node. Later picks are random, and
            // removing each pick prevents duplicates. For example, nodeNum 5 with two defenders
            // gives candidates 2, 3 and 4, which yield 4 and then either 2 or 3.
            if (i == 0) {
                n = resArr[resArr.Count - 1];
                resArr.Remove(n);
                defenderDexArr.Add(n);
            } else {
                n = resArr[_randomor.Range(0, resArr.Count)];
                resArr.Remove(n);
                defenderDexArr.Add(n);
            }            
        }
        // Ascending order lets createDefenders stop at the first index that runs past the path.
        defenderDexArr.Sort((p1, p2) => {
            if (p1 < p2) {
                return -1;
            }
            if (p1 > p2) {
                return 1;
            }
            return 0;
        });        
    }

    private void createDefenders() {
        var prefab = InitScene.instance.putPlayer.playerPrefab;
        for (int i = 0; i < defenderDexArr.Count; i++) {
            int p = defenderDexArr[i];
            // The path may be shorter than planned, and a defender needs a node after its own.
            // Because the indices are sorted, every later index would fail as well.
            if (p >= path.Count - 1) {
                break;
            }            
            var dir0 = path[p] - path[p - 1];
            var dir1 = path[p + 1] - path[p];
            Vector3 dirRes;
            // These are the two perpendiculars of the incoming leg. The one at the larger angle to
            // the outgoing leg is chosen, which puts the defender on the outside of the turn.
            var newDirL = Quaternion.Euler(0, 90, 0) * dir0;
            var newDirR = Quaternion.Euler(0, -90, 0) * dir0;
            if (Mathf.Abs(Vector3.Angle(newDirL, dir1)) > Mathf.Abs(Vector3.Angle(newDirR, dir1))) {
                dirRes = newDirL;                
            } else {
                dirRes = newDirR;
            }
            // The chosen side is then tilted by a random 0 to 30 degrees, with the sign set by
            // which way the side vector points in x.
            if (dirRes.x < 0) {
                dirRes = Quaternion.Euler(0, _randomor.Range(-0f, 30), 0) * dirRes;
            } else {
                dirRes = Quaternion.Euler(0, _randomor.Range(-30f, 0), 0) * dirRes;
            }
            dirRes = dirRes.normalized;
            var obj = Instantiate(prefab);
            // A coin flip picks slide tacklers, but never for two consecutive defenders.
            bool useSlideTackle = _randomor.Range(0f, 1f) < 0.5 && i - _useSlideTacleDex > 1;
            if (useSlideTackle) {
                _useSlideTacleDex = i;
            }
            // Slide tacklers stand farther off, at 1.56 instead of 1.2, and every defender is
            // shifted a further 0.35 in z.
            var offset = useSlideTackle ? defenderOffset * 1.3f : defenderOffset;
            obj.transform.position = path[p] + offset * dirRes + Vector3.forward * 0.35f;
            obj.AddComponent<DefendDribblingAI>();
            obj.GetComponent<DefendDribblingAI>().dir = dirRes;
            // Length of the leg into the defender's node divided by speed.
            obj.GetComponent<DefendDribblingAI>().time = (path[p] - path[p - 1]).magnitude / speed;
            obj.GetComponent<DefendDribblingAI>().useSlideTacke = useSlideTackle;
            defenders.Add(obj);
        }
    }

    public List<Vector3> getPath(Vector3 startPos, int nodeNum)
    {
        List<Vector3> resArr = new List<Vector3>();
        resArr.Add(startPos);
        // Screen bounds come from the camera's ratio-to-world mapping. X ratios -1 and 1 give the
        // width xDif, and z ratios 0 and 1 give the depth range.
        float xPos = InitScene.instance.enableCam.ratioToPos(new Vector3(1f, 0, 0f)).x;
        float nxPos = InitScene.instance.enableCam.ratioToPos(new Vector3(-1f, 0, 0f)).x;
        float zPos = InitScene.instance.enableCam.ratioToPos(new Vector3(0f, 0, 0f)).z;
        float nzPos = InitScene.instance.enableCam.ratioToPos(new Vector3(0f, 0, 1f)).z;        
        float xDif = xPos - nxPos;
        float onethree = xDif / 3f;
        for (int i = 1; i <= nodeNum; i++) {
            // Ordinary legs are 2 to 2.4 long and turn up to 20 degrees from the previous heading.
            float n = _randomor.Range(maxDis / 3f, maxDis / 2.5f);
            float anglePosMax = 20;
            float angleNegMax = -20;
            float myAngle = _randomor.Range(angleNegMax, anglePosMax);
            // A leg leaving a defender node is 3.6 to 7.2 long and turns up to 36 degrees. It
            // never turns less than about 13.3 degrees either way, so the player visibly cuts
            // past.
            if (defenderDexArr.IndexOf(i - 1) != -1) {
                n = _randomor.Range(maxDis * 0.6f, maxDis * 1.2f);
                myAngle = _randomor.Range(angleNegMax * 1.8f, anglePosMax * 1.8f);
                if (myAngle > 0 && myAngle < anglePosMax / 1.5f) {
                    myAngle = anglePosMax / 1.5f;
                }                                         
                if (myAngle < 0 && myAngle > angleNegMax / 1.5f) {
                    myAngle = angleNegMax / 1.5f;
                }
            }
            // The first leg heads from the ratio-z 1 point toward the ratio-z 0 point. Later legs
            // continue the previous leg's heading.
            Vector3 dir = (InitScene.instance.enableCam.ratioToPos(new Vector3(0f, 0, 0)) - InitScene.instance.enableCam.ratioToPos(new Vector3(0, 0f, 1f))).normalized;
            if (i >= 2) {
                dir = resArr[i - 1] - resArr[i - 2];
                dir = dir.normalized;
            }
            dir = Quaternion.Euler(0, myAngle, 0) * dir;
            dir = dir.normalized;
            Vector3 target = dir * n + resArr[i - 1];
            bool turned = false;
            // Within a third of the width of the right edge and still moving right, the heading is
            // yawed by -20 degrees. The left edge mirrors this with +20, checked only when no
            // right turn happened.
            if (target.x > getMaxX(target.z) - onethree) {
                if (target.x > resArr[i - 1].x) {
                    dir = Quaternion.Euler(0, -20, 0) * dir;
                    dir = dir.normalized;
                    target = dir * n + resArr[i - 1];
                    turned = true;
                }                
            }
            if (!turned && target.x < getMinX(target.z) + onethree) {
                if (target.x < resArr[i - 1].x) {
                    dir = Quaternion.Euler(0, 20, 0) * dir;
                    dir = dir.normalized;
                    target = dir * n + resArr[i - 1];
                }
            }            
            // Afterwards x is clamped to stay a sixth of the width away from either edge.
            if (target.x > getMaxX(target.z) - xDif / 6) {
                target.x = getMaxX(target.z) - xDif / 6;
            }
            if (target.x < getMinX(target.z) + xDif / 6) {
                target.x = getMinX(target.z) + xDif / 6;
            }
            // Generation stops once a node would come within 20% of the depth range of the ratio-z
            // 0 edge, so the path can hold fewer than nodeNum + 1 points.
            if (target.z > zPos - (zPos - nzPos) * 0.2f) {
                break;
            }
            resArr.Add(target);
        }        
        return resArr;
    }

    float getMaxX(float z) {
        return InitScene.instance.enableCam.getMaxX(z);
    }

    float getMinX(float z) {
        return InitScene.instance.enableCam.getMinX(z);
    }

    protected virtual void showHitBallEffect()
    {
        // Each passed slider raises the last sound argument by 0.1, giving 1.0, 1.1, 1.2 and so
        // on.
        sucessTime++;
        SoundManager.playSound(SoundManager.instance.hitBullEye, 0f, 1f, 1 + (sucessTime - 1) * 0.1f);        
        GameSession.instance.getBallEffect = true;
        // After a tiny delay the effect appears at the ball at 1.5 times its prefab scale and is
        // destroyed after 1.2 s.
        DelayCall.call((x) =>
        {
            var pre = Resources.Load<GameObject>("prefabs/GetBallEffect");
            var obj = Instantiate(pre);
            obj.transform.position = _ball.transform.position;
            obj.transform.localScale *= 1.5f;
            Destroy(obj, 1.2f);
        }, 0.001f);
    }

}
