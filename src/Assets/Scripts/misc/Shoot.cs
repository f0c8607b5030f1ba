/*
 * Turns a drag gesture into a kick. shoot maps power and touch offset into a stored force and
 * touch point. Then either realShoot runs directly, or the last player's ShootAI is told to shoot.
 * realShoot applies that stored state as an impulse plus spin and starts the kick effects, scaled
 * by shot type and skill power ratio.
 */
using UnityEngine;
using DoozyUI;

public class Shoot : MonoBehaviour
{
    public void shoot(Vector3 shootDir, float powerPercent, Vector2 touchPoint)
    {
        // Remaps power from 0..1 to 0.3..1, so even a zero-power drag still kicks at 30% strength.
        powerPercent = 0.3f + powerPercent * 0.7f;
        float xDirec = touchPoint.x > 0 ? 1 : -1;
        float yDirec = touchPoint.y > 0 ? 1 : -1;
        // The easing works on the magnitude and the sign is restored after, so left and right
        // curve the same way.
        touchPoint.x = EaseUtil.EaseOutCube(Mathf.Abs(touchPoint.x), 0, 1, 1) * xDirec;
        touchPoint.y = Easings.Linear(Mathf.Abs(touchPoint.y)) * yDirec;
        touchPoint.x *= 1 + powerPercent * 0.5f;
        if (touchPoint.y < 0)
        {
            // Lift grows as touchPoint.y goes toward -1. At y = -0.5 with powerRatio 0, the inner
            // lerp gives 2.5 and the outer lerp gives 1.875, which adds 0.9375 upward, since y is
            // negative.
            float liftScale = Mathf.Lerp(1.25f, Mathf.Lerp(2.5f, 2f, SKillDataUtil.powerRatio), touchPoint.y / -1f);
            shootDir += (-Vector3.up * liftScale * touchPoint.y);
        }
        else
        {
            shootDir += (Vector3.down * powerPercent * 0.25f);
        }
        _force = shootDir * powerPercent * maxForce;
        if (GameSession.instance.superPower)
        {
            shootDir.y *= 0.8f;
            // With super power the force no longer scales with power or maxForce; it is a fixed
            // 0.53 of the (flattened) direction.
            _force = 0.53f * shootDir;
        }

       
        _touchPoint = touchPoint;
        // realShoot reads _force and _touchPoint, so both are stored above before this branch
        // runs.
        if(GameSession.instance.lastHitBallPlayer == null || GameSession.instance.lastHitBallPlayer.GetComponent<ShootAI>() == null)
        {
            realShoot();
        }
        else
            GameSession.instance.lastHitBallPlayer.GetComponent<ShootAI>().shoot();
        GameSession.instance.isPlayingAni = true;
        GameSession.instance.touchedBigBall = true;
    }

    public void realShoot(SHOOT_TYPE type = SHOOT_TYPE.NORMAL)
    {
        if (GameSession.instance.isLose)
        {
            return;
        }
        new CheckOffsideCommand().excute(this.gameObject);
        GameSession.instance.shooted = true;
        // Keeps the ball at least 0.33 high before release.
        transform.position = new Vector3(transform.position.x, Mathf.Max(0.33f, transform.position.y), transform.position.z);
        GetComponent<Ball>().grounded = false;
        GetComponent<Rigidbody>().isKinematic = false;
		GetComponent<Collider>().enabled = true;
        if (GameSession.instance.dontCatchBall)
        {
            // This reuses the previous ball velocity and skips the force, spin, sound and effects
            // below.
            GetComponent<Rigidbody>().velocity = GameSession.instance.lastBallVel;
            return;
        }
        Vector3 tempForce = _force;
        if(type == SHOOT_TYPE.HEAD)
        {
            tempForce *= 0.95f;
        }else if(type == SHOOT_TYPE.HEEL)
        {
            tempForce *= 0.7f;
        }
        tempForce *= SKillDataUtil.powerRatio;
        GetComponent<Rigidbody>().AddForce(tempForce, ForceMode.Impulse);
        float force = maxTorque;
        GetComponent<Rigidbody>().maxAngularVelocity = 18;
        // The first spin term is min(8, (y + 2) * 5): y = 0 gives 8, and y = -1 gives 5. The
        // second term is -9 * touchPoint.x, using maxTorque 36. The angular velocity cap of 18 set
        // above limits the result.
        Vector3 ang = new Vector3(Mathf.Min(8,(_touchPoint.y + 2)*5), force * _touchPoint.x * -0.25f, 0);
        GetComponent<Rigidbody>().angularVelocity = ang;
        GetComponent<Rigidbody>().MovePosition(transform.position + (Vector3.up*0.1f));
        Debug.Log(tempForce + "    " + ang);
        transform.Find("tail").gameObject.SetActive(true);
        GetComponent<Ball>().reset();
        // Volume runs from 0.1 at zero power to 0.9 at full power.
        SoundManager.playSound(SoundManager.instance.kickBallSound, 0, GameSession.instance.powerPercent * 0.8f + 0.1f);

        GameObject effectPrefab = Resources.Load<GameObject>("prefabs/ShootEffect");
        GameObject effect = GameObject.Instantiate(effectPrefab);
        effect.transform.position = transform.position;
        Destroy(effect,1.2f);
        GameSession.instance.kickBallEffect = true;
    }

    Vector3 _force;
    Vector3 _touchPoint;
    float maxForce = 0.335f;
    float maxTorque = 36;
}
