using UnityEngine;

//the scan lines over a replay camera's picture, on while the player scrubs the replay (ReplayUI); an image effect: it only
//changes what is drawn
public class ScreenScanLine : MonoBehaviour
{
}
