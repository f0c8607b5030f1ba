/*
 * Spawns the TextScreenShotFrame prefab from Resources and fills its two TextMeshPro fields with a
 * caption and a body text.
 */
using UnityEngine;
using TMPro;

public class TextScreenShotFrame : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _caption;

    [SerializeField]
    private TextMeshProUGUI _text;

    private string _captionString;
    private string _textString;

    public static TextScreenShotFrame create(string captionString, string textString)
    {
        GameObject prefab = Resources.Load<GameObject>("ui/TextScreenShotFrame");
        GameObject go = Instantiate(prefab);

        TextScreenShotFrame script = go.GetComponent<TextScreenShotFrame>();

        Debug.Log(captionString);
        Debug.Log(textString);

        // The raw strings are stored on the instance as well as pushed into the text fields. Both
        // are written before the caller receives the component.
        script._captionString = captionString;
        script._textString = textString;

        script._caption.text = captionString;
        script._text.text = textString;

        return script;
    }
}
