/*
 * Leaves league play: ends the energy controller, hides the top view, destroys the FZB instance if
 * present, clears saved league data and destroys the league session object.
 */
using UnityEngine;

public class QuitLeagueCommand 
{
    public QuitLeagueCommand()
    {
    }

    public void excute()
    {
        EnergyControler.destroy();
        TopMainView.instance.hide();
        if(FZB.instance!=null)
        {
            FZB.instance.destroy();
        }
        CookieForLeague.clearCurrentLeagueData();
        if(LeagueSession.hasInstance)
        {
            GameObject.Destroy(LeagueSession.instance.gameObject);
        }
        
    }
}
