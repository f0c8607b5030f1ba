using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LeagueHistoryRender : ARender
{
    [SerializeField] private Sprite _active;
    [SerializeField] private Sprite _inactive;

    public TMPro.TextMeshProUGUI tabLabel1;
    public TMPro.TextMeshProUGUI tabLabel2;

    private Color activeColor = new Color(15f / 255.0f, 76 / 255.0f, 43 / 255.0f);
    private Color inactiveColor = new Color(181 / 255.0f, 94 / 255.0f, 14 / 255.0f);

    private bool _infoShown;
    private int _tab;

    private bool firstSwitch = true;

    private void Start()
    {
        GetComponent<LayoutElement>().preferredWidth = GetComponentInParent<Canvas>().GetComponent<RectTransform>().sizeDelta.x - 40;
    }

    protected override void refreshView()
    {
        base.refreshView();
        switchTab(0);
        StartCoroutine(showInfo());
    }

    public void hide()
    {
        StopAllCoroutines();
        GetComponentInChildren<HistroyRenderEffect>().hide();   
    }

    IEnumerator showInfo()
    {
        yield return new WaitForSeconds(Mathf.Min(0.99f, 0.05f * renderOrder));
        
            if (!_infoShown) {
                refreshInfo();
                refreshAchivements();
                refreshCups();
            }

            _infoShown = true;
        
    }

    public void switchTab(int tab)
    {
        _tab = tab;

        transform.Find("Panel/honors").gameObject.SetActive(tab == 0);
        transform.Find("Panel/infoList").gameObject.SetActive(tab == 0);

        transform.Find("Panel/cups").gameObject.SetActive(tab == 1);
        transform.Find("Panel/noCup").gameObject.SetActive(tab == 1);
        transform.Find("Panel/cupBg").gameObject.SetActive(tab == 1);

        transform.Find("Panel/top/btn1").GetComponent<Button>().interactable = tab != 0;
        transform.Find("Panel/top/btn2").GetComponent<Button>().interactable = tab != 1;

        tabLabel1.color = tab != 0 ? activeColor : inactiveColor;
        tabLabel2.color = tab != 1 ? activeColor : inactiveColor;

        if (!firstSwitch)
        {
            SoundManager.playSound(SoundManager.instance.tab);
        }

        firstSwitch = false;
    }

    void refreshCups()
    {

        var vo = data as HistroyVO;
        transform.Find("Panel/cups").GetComponent<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(vo.cupRecords);
        transform.Find("Panel/noCup").GetComponent<CanvasGroup>().alpha = (vo.cupRecords.Count == 0) ? 1 : 0;
    }

    void refreshAchivements()
    {
        var histroy = data as HistroyVO;
        
        var panel = transform.Find("Panel");

        (panel.Find("infoList/title/Text").GetComponent<TMPro.TextMeshProUGUI>()).text =
        LeagueConfProxy.instance.getLeagueVOByIndex(histroy.leagueIndex).name + " - " +
        TeamsConfigProxy.instance.getTeamVOByID(histroy.team).name + "    " +
        histroy.year;


        bool isLeagueFinished =
        histroy.roundRecords.Count >= LeagueConfProxy.instance.getLeagueVOByIndex(histroy.leagueIndex).totalRounds;

        var parser = new HistoryParser(histroy);
        
        if (parser.isChampion)
        {
            panel.Find("honors/a" + 1 + "/Icon").GetComponent<Image>().sprite =  Resources.Load<Sprite>("achievementicons/1_active");
            panel.Find("honors/a1").GetComponent<Image>().sprite = _active;
        }
        else
        {
            panel.Find("honors/a" + 1 + "/Icon").GetComponent<Image>().sprite =  Resources.Load<Sprite>("achievementicons/1_inactive");
            panel.Find("honors/a1").GetComponent<Image>().sprite = _inactive;
        }

        if (parser.isTopScorer)
        {
            panel.Find("honors/a" + 2 + "/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("achievementicons/2_active");
            panel.Find("honors/a" + 2).GetComponent<Image>().sprite = _active;
        }
        else
        {
            panel.Find("honors/a" + 2 + "/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("achievementicons/2_inactive");
            panel.Find("honors/a" + 2).GetComponent<Image>().sprite = _inactive;
        }

        if (parser.isBestPlayerOfYear)
        {
            panel.Find("honors/a" + 3 + "/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("achievementicons/3_active");
            panel.Find("honors/a" + 3).GetComponent<Image>().sprite = _active;
        }
        else
        {
            panel.Find("honors/a" + 3 + "/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("achievementicons/3_inactive");
            panel.Find("honors/a" + 3).GetComponent<Image>().sprite = _inactive;
        }

        if (parser.isFreeKicker)
        {
            panel.Find("honors/a" + 4 + "/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("achievementicons/4_active");
            panel.Find("honors/a" + 4).GetComponent<Image>().sprite = _active;
        }
        else
        {
            panel.Find("honors/a" + 4 + "/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("achievementicons/4_inactive");
            panel.Find("honors/a" + 4).GetComponent<Image>().sprite = _inactive;
        }

        if (parser.dribbleSucessRatio >= 0.7f && isLeagueFinished)
        {
            panel.Find("honors/a" + 5 + "/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("achievementicons/5_active");
            panel.Find("honors/a" + 5).GetComponent<Image>().sprite = _active;
        }
        else
        {
            panel.Find("honors/a" + 5 + "/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("achievementicons/5_inactive");
            panel.Find("honors/a" + 5).GetComponent<Image>().sprite = _inactive;
        }

        if (parser.hatTrickNum >= 1)
        {
            panel.Find("honors/a" + 6 + "/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("achievementicons/6_active");
            panel.Find("honors/a" + 6).GetComponent<Image>().sprite = _active;
        }
        else
        {
            panel.Find("honors/a" + 6 + "/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("achievementicons/6_inactive");
            panel.Find("honors/a" + 6).GetComponent<Image>().sprite = _inactive;
        }

        if (parser.playerAccurate >= 0.5f && isLeagueFinished)
        {
            panel.Find("honors/a" + 7 + "/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("achievementicons/7_active");
            panel.Find("honors/a" + 7).GetComponent<Image>().sprite = _active;
        }
        else
        {
            panel.Find("honors/a" + 7 + "/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("achievementicons/7_inactive");
            panel.Find("honors/a" + 7).GetComponent<Image>().sprite = _inactive;
        }

        if (parser.haveKeyGoal)
        {
            panel.Find("honors/a" + 8 + "/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("achievementicons/8_active");
            panel.Find("honors/a" + 8).GetComponent<Image>().sprite = _active;
        }
        else
        {
            panel.Find("honors/a" + 8 + "/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("achievementicons/8_inactive");
            panel.Find("honors/a" + 8).GetComponent<Image>().sprite = _inactive;
        }

        if (histroy.finishContract)
        {
            panel.Find("honors/a" + 9 + "/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("achievementicons/9_active");
            panel.Find("honors/a" + 9).GetComponent<Image>().sprite = _active;
        }
        else
        {
            panel.Find("honors/a" + 9 + "/Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("achievementicons/9_inactive");
            panel.Find("honors/a" + 9).GetComponent<Image>().sprite = _inactive;
        }
    }

    void refreshInfo()
    {
        var histroy = data as HistroyVO;
        var parser = new HistoryParser(histroy);

        var panel = transform.Find("Panel/infoList");

        var items = panel.GetComponentsInChildren<ARender>();

        (items[0].GetComponentInChildren<TMPro.TextMeshProUGUI>()).text = LM.getText("orderAndPoints_",
        getOrderStr(histroy.teamOrder),
        histroy.points,
        histroy.roundRecords.Count + "/" + LeagueConfProxy.instance.getLeagueVOByIndex(histroy.leagueIndex).totalRounds);

        (items[1].GetComponentInChildren<TMPro.TextMeshProUGUI>()).text = LM.getText("winDrawLose_", getWinDrawLose());

        (items[2].GetComponentInChildren<TMPro.TextMeshProUGUI>()).text = LM.getText("goalAndcleansheet_", parser.myTeamGoals, parser.myTeamLoseGoals, parser.myTeamGoals - parser.myTeamLoseGoals);

        (items[3].GetComponentInChildren<TMPro.TextMeshProUGUI>()).text = LM.getText("consecutiveInfo_", parser.consecutiveWin, parser.consecutiveDrawOrWin);

        (items[4].GetComponentInChildren<TMPro.TextMeshProUGUI>()).text = LM.getText("BiggestWInLose_", getBiggestWinStr(), getBiggestLoseStr());

        (items[5].GetComponentInChildren<TMPro.TextMeshProUGUI>()).text = LM.getText("goalAndOrder_", parser.playerGoals, getOrderStr(histroy.scorerOrder), parser.avergyGoals.ToString("#0.0"), getPercentStr(parser.playerAccurate));

        (items[6].GetComponentInChildren<TMPro.TextMeshProUGUI>()).text = LM.getText("assistAndOrder_", parser.playerAssist, getOrderStr(histroy.assistOrder), parser.avergyAssists.ToString("#0.0"));

        (items[7].GetComponentInChildren<TMPro.TextMeshProUGUI>()).text = LM.getText("starMan_", parser.starManNum);

        (items[8].GetComponentInChildren<TMPro.TextMeshProUGUI>()).text = LM.getText("freekick_", parser.playerFreeKickGoals, parser.playerFreeKickMiss, getPercentStr(parser.playerFreeAccuracy));
        (items[9].GetComponentInChildren<TMPro.TextMeshProUGUI>()).text = LM.getText("mostGoals_", parser.mostGolas, parser.hatTrickNum);
        (items[10].GetComponentInChildren<TMPro.TextMeshProUGUI>()).text = LM.getText("goalAndAssistStreaks_", parser.consecutiveGoal, parser.consecutiveAssist);
        (items[11].GetComponentInChildren<TMPro.TextMeshProUGUI>()).text = LM.getText("pass_", parser.sucessPasses, parser.failPasses, getPercentStr(parser.passSucessRatio));
        (items[12].GetComponentInChildren<TMPro.TextMeshProUGUI>()).text = LM.getText("dribble_", parser.sucessDribbles, parser.failDribbles, getPercentStr(parser.dribbleSucessRatio));		
        
    }
    

   public void onClickAchievement(int dex)
    {
        var panel = transform.Find("Panel");
        bool obtained = panel.Find("honors/a" + dex).GetComponent<Image>().sprite == _active;
        LateBound.call("AchievementIntroView", "create", dex, obtained); // AchievementIntroView.create(dex, obtained), late-bound until it is written (platform services)
    }

    private string getTrainAvgGoals()
    {
        var histroy = data as HistroyVO;
        if (histroy.trainTimes == 0)
        {
            return "0.0";
        }

        return (histroy.bestTrainGoals * 1.0f / histroy.trainTimes).ToString("#0.0");
    }
    
    private string getPercentStr( float value ){
		
		if( float.IsNaN(value) ){
			return "0%";
		}
		
		int result = Mathf.RoundToInt(value * 100);
		return result + "%";
	}
	
	private string getBiggestWinStr(){
		
		var histroy = data as HistroyVO;
		var parser = new HistoryParser(histroy);
		
		var record = parser.biggestWin;
		
		if( record == null ){
			return "0:0";
		}
		
		return record.myTeamGoals + ":" + record.opponentGoals;
	}
	
	private string getBiggestLoseStr(){
		
		var histroy = data as HistroyVO;
		var parser = new HistoryParser(histroy);
		
		var record = parser.biggestLose;
		
		if( record == null ){
			return "0:0";
		}
		
		return record.myTeamGoals + ":" + record.opponentGoals;
	}
	
	private string getOrderStr( int value ){
		
		if( value <= 0){
			return "N/A";
		}

		return value.ToString();
	}

	private string getWinDrawLose(){
		
		var histroy = data as HistroyVO;
		
		int win = 0;
		int lose = 0;
		int draw = 0;
		
		histroy.roundRecords.ForEach( p=> {
			if( p.points == 3){
				win ++;
			}
			else if( p.points <= 0){
				lose++;
			}
			else{
				draw++;
			}
		});

		return win + "/" + draw + "/" + lose;
	}
	
}
