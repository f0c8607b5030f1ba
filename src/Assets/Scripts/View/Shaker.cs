/*
 * Shakes a UI element around its starting local position with growing speed and radius while
 * fading its Image, plays a shake sound every other frame with rising pitch and volume, then plays
 * an award sound and destroys itself after time seconds.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Shaker : MonoBehaviour
{
    public float spd = 20;
    public float radius = 6;
    public float time = 3.5f;

    private Vector3 _orgPos;
    private float _startTime;
    private float _vol = 0.35f;
    private float _pitch = 1;
    private bool _started;
    private int frame = 0;

    // Use this for initialization
    private IEnumerator Start()
    {
        // Waits a frame before reading the local position, then 0.05 seconds before the shake
        // starts.
        yield return null;
        _orgPos = transform.localPosition;
        yield return new WaitForSeconds(0.05f);
        _startTime = Time.time;
        _started = true;
        GetComponent<Image>().DOFade(0f, time / 1.5f);
    }

    // Update is called once per frame
    void Update()
    {
        if (!_started)
        {
            return;
        }
        float r = radius * Random.Range(0f, 1f);
        float angle = Random.Range(0f, 360f) * Mathf.Deg2Rad;

        Vector3 v = new Vector3(_orgPos.x + (Mathf.Cos(angle) * r), _orgPos.y + (Mathf.Sin(angle) * r));
        // MoveTowards steps up to spd units per frame, not scaled by deltaTime; the two-argument
        // Vector3 also pulls local z toward 0.
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, v, spd);
        spd += 0.45f;
        radius += 0.15f;
        if (radius > 25)
        {
            radius = 25;
        }
        if (frame++ % 2 == 0)
        {
            playSound();
        }
        if (Time.time - _startTime >= time)
        {
            SoundManager.playSound(SoundManager.instance.openAward, 0, 1, 1);
            Destroy(gameObject);
        }
    }

    private void playSound()
    {
        SoundManager.playSound(SoundManager.instance.shake, 0, _vol, _pitch);
        _pitch += 0.0012f;
        _vol += 0.001f;
        if (_vol > 0.8f)
        {
            _vol = 0.8f;
        }
    }
}
