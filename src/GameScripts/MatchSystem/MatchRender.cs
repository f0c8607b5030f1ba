/*
 * A MonoBehaviour whose only method, setMatchResult, has an empty body, so calling it has no
 * effect.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using UnityEngine.Advertisements;
using Facebook.Unity;
using Store;
using XmlParser;
using UnityEngine.Purchasing;

public class MatchRender : MonoBehaviour
{

    public void setMatchResult()
    {

    }


}
