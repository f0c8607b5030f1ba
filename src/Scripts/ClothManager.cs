/*
 * Dresses a player model by loading one material per body part from Resources under clothes/ and
 * the kit id. refreshView picks the kit id from the owning APlayer: first the player's or the
 * opponent's league kit, then the recorded kits during a replay, and last the keeper kit, which
 * overrides both. wearClothes then applies it. forceSetclothID applies a given id directly,
 * skipping that choice.
 */
using UnityEngine;

public class ClothManager : MonoBehaviour
{
    static string[] parts = new string[] { "head", "body", "upArmLeft", "downArmLeft", "upArmRight",
        "downArmRight", "upLegLeft", "downLegLeft", "upLegRight", "downLegRight", };

    int clothID = 1;

    // Use this for initialization
    void Start()
    {
        refreshView();
    }

    /// <summary>
    /// Left and right upper arms and all leg segments share materials, e.g. upArmLeft loads upArm;
    /// head, body and the downArm parts keep their own names.
    /// </summary>
    string GetMatName(string partName) {
        if (partName == "upArmLeft")
        {
            return "upArm";
        }
        if (partName == "upArmRight")
        {
            return "upArm";
        }
        if (partName == "upLegLeft")
        {
            return "upLeg";
        }
        if (partName == "upLegRight")
        {
            return "upLeg";
        }
        if (partName == "downLegLeft")
        {
            return "downLeg";
        }
        if (partName == "downLegRight")
        {
            return "downLeg";
        }
        return partName ;
    }

    /// <summary>
    /// 只有在游戏开始后的联赛和世界杯，或者初始化设定都修改
    /// </summary>
    public void refreshView() {
        // An APlayer must exist on this object or a parent, since its fields are read without a
        // null check.
        APlayer apTarget = GetComponentInParent<APlayer>();
        if (GameSession.mode == GameMode.LEAGUE)
        {
            if (apTarget.isFriend)
            {
                clothID = LeagueClothesSession.myKit;
            }
            else
            {
                clothID = LeagueClothesSession.enemeyKit;
            }
        }
        else {
            
            if (apTarget.isFriend)
            {
                clothID = LeagueClothesSession.myKit;
            }
            else
            {
                clothID = LeagueClothesSession.enemeyKit;
            }
            
        }

        if (GameSession.isReplay)
        {
            if (apTarget.isFriend)
            {
                clothID = ReplayManager.data.kit1;
            }
            else
            {
                clothID = ReplayManager.data.kit2;
            }
        }

        // Checked last, so a keeper always wears GameSession.keeperCloth, even during a replay.
        if (apTarget.isKeeper) {
            clothID = GameSession.keeperCloth;
        }
        wearClothes();
    }


    void wearClothes()
    {
        int len = parts.Length;
        for (var i = 0; i < len; ++i)
        {
            // The loop stops at the first missing part, so parts listed after it are left as they
            // are.
            var target = transform.Find(parts[i]);
            if (target == null)
                break;
            string matName = GetMatName(parts[i]);
            // Falls back to the default skin material, and skips the part if that is missing too.
            Material clothMat = Resources.Load<Material>("clothes/" + clothID + "/" + matName);
            if (clothMat == null)
            {
                clothMat = Resources.Load<Material>("clothes/default/skin");
            }
            if (clothMat == null)
            {
                continue;
            }


            if (target == null) { continue; }
            target.GetComponent<MeshRenderer>().sharedMaterial = clothMat;
            target.GetComponent<MeshRenderer>().receiveShadows = false;
        }
    }

    /// <summary>
    /// for init
    /// </summary>
    /// <param name="id"></param>
    public void forceSetclothID(int id) {
        this.clothID = id;
        wearClothes();
    }
    
}
