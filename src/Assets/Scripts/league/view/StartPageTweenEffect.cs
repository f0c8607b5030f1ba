using System.Collections;
using UnityEngine;
using DG.Tweening;
public class StartPageTweenEffect : MonoBehaviour {
	public GameObject[] btnArr = new GameObject[] {};
	public Transform[] btnStartPosArr = new Transform[] {};
	public Transform[] btnEndPosArr = new Transform[] {};
	public GameObject tilePrefab;
	public RectTransform tileBgRect;
	private GameObject[,] tileArr = new GameObject[0, 0];
	private bool _appeared;
	private float _tileW = 50;
	private float _tileH = 50;
	private void Start() {
		StartCoroutine(appear());
	}

	IEnumerator appear() {
		int row = (int)(tileBgRect.sizeDelta.y / _tileH);
		int col = (int)(tileBgRect.sizeDelta.x / _tileW);
		tileArr = new GameObject[col * 2, row * 2];
		for(int i = -col; i < col; i++) {
			for(int j = -row; j < row; j++) {
				GameObject tile = GameObject.Instantiate(this.tilePrefab) as GameObject;
				tile.transform.SetParent(tileBgRect.transform, false);
				Vector3 tilePos = new Vector3(i * _tileW, j * _tileH, 0);
				tile.transform.localPosition = UIPosToWorldPos(tilePos, tileBgRect);
				tile.GetComponent<CanvasGroup>().alpha = 0;
				tile.GetComponent<RectTransform>().sizeDelta = new Vector2(_tileW, _tileH);
				tileArr[i + col, j + row] = tile;
			}
		}
		transform.Find("Panel/logo").gameObject.SetActive(false);
		yield return null;
		float delay = UnityEngine.Random.Range(0f, 0.15f);
		int _baseNum = 30;
		for(int i = -col; i < col; i++) {
			for(int j = -row; j < row; j++) {
				GameObject tile = this.tileArr[i + col, j + row];
				float tweenTime = Mathf.Abs((i * j / (_baseNum * 1f)));
				tweenTime = Mathf.Clamp(tweenTime, 0.05f, 10);
				tweenTime += Random.Range(0f, 0.35f);
				tile.GetComponent<CanvasGroup>().DOFade(1, tweenTime);
			}
			delay += 0.02f;
		}
		yield return new WaitForSeconds(0.05f);
		transform.Find("Panel/logo").gameObject.SetActive(true);
		transform.Find("Panel/logo").transform.localScale = Vector3.zero;
		transform.Find("Panel/logo").DOScale(1, 1.2f).SetEase(Ease.OutBack);
		yield return new WaitForSeconds(0.05f);
		for(int i = 0; i < this.btnArr.Length; i++) {
			btnArr[i].transform.DOLocalMoveX(this.btnEndPosArr[i].localPosition.x, 1).SetDelay(i * 0.2f).SetEase(Ease.OutBack).OnStart(() => {
			});
		}
		yield return  1f;
		_appeared = true;
	}
	private Vector3 UIPosToWorldPos(Vector3 pos, Transform trans) {
		return trans.TransformPoint(pos);
	}
	public void hide() {
		if(!_appeared)
			return;
		StartCoroutine(disappear());
	}
	IEnumerator disappear() {
		for(int i = 0; i < this.btnArr.Length; i++) {
			if(i == 0) {
				btnArr[i].transform.DOLocalMoveX(this.btnStartPosArr[i].localPosition.x, 0.8f).SetDelay(0.2f).SetEase(Ease.InBack);
			} else {
				btnArr[i].transform.DOLocalMoveX(this.btnStartPosArr[i].localPosition.x, 0.8f).SetDelay(0.3f).SetEase(Ease.InBack);
			}
		}

		int row = (int)(tileBgRect.sizeDelta.y / _tileH);
		int col = (int)(tileBgRect.sizeDelta.x / _tileW);
		for(int i = -col; i < col; i++) {
			for(int j = -row; j < row; j++) {
				GameObject tile = this.tileArr[i + col, j + row];
				float tweenTime = Mathf.Abs((i * j) / 20f);
				tweenTime = Mathf.Clamp(tweenTime, 0.08f, 10);
				tweenTime += UnityEngine.Random.Range(0f, 0.4f);
				tile.GetComponent<CanvasGroup>().DOFade(0, tweenTime).OnComplete(() => {
					Destroy(tile);
				});
			}
		}
		yield return null;
	}
}
