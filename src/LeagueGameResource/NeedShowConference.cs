/*
 * Declares Start and refreshView with empty bodies, so neither one has any effect.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class NeedShowConference : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
    
    public void refreshView(LeagueStatusVO vo, EncounterVO evo) {
        
    }
}
