/*
 * A share panel for a screenshot texture. create loads the prefab and stores the texture, and it
 * must be used so that tex is set before share runs. share writes the texture as a PNG into the
 * temp cache and passes it to NativeShare with localized subject and text. Close destroys the
 * texture and then the panel.
 */
using UnityEngine;
using MeliorGames;
using UnityEngine.UI;
using DG.Tweening;
public class ShareScreenShotView : MonoBehaviour
{
    private string filePath;
    private Texture2D tex;
    public static ShareScreenShotView create(Texture2D tex)
    {
        GameObject prefab = Resources.Load<GameObject>("ui/league/ShareScreenShotView");
        GameObject go = Instantiate(prefab);
        ShareScreenShotView view = go.GetComponent<ShareScreenShotView>();
        view.tex = tex;
        return view;
    }

    public void share()
    {
        // The same file name is reused every time, so each share overwrites the previous image.
        filePath = System.IO.Path.Combine(Application.temporaryCachePath, "sharedImg.png");
        System.IO.File.WriteAllBytes(filePath, tex.EncodeToPNG());
        new NativeShare().AddFile(filePath)
        .SetSubject(SHARE_TITLE).SetText(SHARE_CONTENT)
        .Share();
    }
    public void ShareWithFB()
    {
      
    }

    public void ShareWithTwitter()
    {
     
    }

    public void ShareWithIns()
    {
     

    }

    public void ShareWithGPlus()
    {
     
    }
    public void ShareWithWhatsApp()
    {
    
    }
    public void ShareWithSnapchat()
    {
     
    }

    public void saveToLocal()
    {
        Alert.create(LM.getText("saveImage"));
    }

    string SHARE_TITLE
    {
        get { return LM.getText("fbshareTitle2_"); }
    }

    string SHARE_CONTENT
    {
        get { return LM.getText("fbshareDesc2_"); }

    }

    public void Close()
    {

        // The texture is owned by this view once handed to create, so it is freed here along with
        // the panel.
        if (tex != null)
        {
            Destroy(tex);
        }
        Destroy(this.gameObject);
    }
    void cnt()
    {
        this.transform.Find("Panel/mask").gameObject.SetActive(false);
    }
}
