/// <summary>
/// Reports whether the player has playable events. haveEvent and eventNum both require a ready
/// timer, an inited and non-empty event list, league data and player level 10 or above. They then
/// look for events that are neither expired nor already in finishedEvents by id.
/// </summary>
public class EventUtil
{
    public EventUtil()
    {
    }

    public static bool haveEvent { 
        get{
            if(GMTTimer.instance.isReady && EventConfProxy.instance.inited && EventConfProxy.instance.getEventList().Count >0 && CookieForLeague.currentLeagueData != null && ExpUtil.currentLevel >= 10)
            {
                var list = EventConfProxy.instance.getEventList();
                for(int i=0;i< list.Count; i++) {
                    // Returns on the first qualifying event, whereas eventNum counts them all.
                    if (!isOutDate(list[i]) && CookieForLeague.currentLeagueData.finishedEvents.Find(q=>q.id == list[i].id) == null) 
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    static bool isOutDate(EventVO e)
    {
        if(!EventConfProxy.instance.inited) {
            return false;
        }
        // An event has expired once endSeconds is at or before the server's current seconds.
        // Before the proxy is inited, no event counts as expired.
        var left = e.endSeconds - GMTTimer.instance.nowServerSeconds;
        return left <=0;
    }

    public static int eventNum {
        get{
            int num = 0;
            if (GMTTimer.instance.isReady && EventConfProxy.instance.inited && EventConfProxy.instance.getEventList().Count > 0 && CookieForLeague.currentLeagueData != null && ExpUtil.currentLevel >= 10) {
                var list = EventConfProxy.instance.getEventList();
                for (int i = 0; i < list.Count; i++) {
                    if (!isOutDate(list[i]) && CookieForLeague.currentLeagueData.finishedEvents.Find(q => q.id == list[i].id) == null) {
                        num++;
                    }
                }
            }
            return num;
        }
    }
}
