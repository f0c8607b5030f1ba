/*
 * Builds the post-match reward screen for one league match and pays out the reward when the player
 * confirms. create loads the prefab and sets the match result, and Start then uses it: each row
 * gets a tweened counter and is hidden when its amount is zero, and Start also adds up the coins
 * and experience, with experience scaled by league difficulty and boost extras counted separately.
 * A frame later, showBtns enables the close button and may show the ad button. A finished ad adds
 * coins once per week count, tracked in a static field. onOk grants the coins, experience and any
 * free energy, saves the league and opens the all-match results view.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public partial class MyMatchResultView : MonoBehaviour {

    /// <summary>
    /// Assigned by create right after instantiation and read from Start onward, so the view must be
    /// built through create.
    /// </summary>
    MatchResult result;

    /// <summary>
    /// Duration in seconds of every number-counting tween on this screen.
    /// </summary>
    float time = 1;

    /// <summary>
    /// Used both as the win bonus under the shoes buff and as the reward for a finished ad.
    /// </summary>
    const int watchAdAwardCoins = 100;

    Button adBtn;
    Button closeBtn;
    int renderIndex = 0;
    /// <summary>
    /// Base coins and experience, summed in Start; onAdComplete adds to the coins, and onOk pays
    /// these plus the extras.
    /// </summary>
    int _totalCoin;
    int _totalExp;

    /// <summary>
    /// Boost-derived extras shown in the extra badges and added on top of the totals in onOk.
    /// </summary>
    int _extraExp;
    int _extraCoin;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no result view exists.
    /// </summary>
    public static MyMatchResultView instance;

    float maxDelay = 0f;

    /// <summary>
    /// Unity runs Awake inside Instantiate but defers Start, so assigning result here still happens
    /// before Start reads it.
    /// </summary>
    public static MyMatchResultView create(MatchResult result) {

        GameObject obj = Resources.Load<GameObject>("ui/league/MyMatchResultView");
        GameObject clone = Instantiate(obj);

        MyMatchResultView view = clone.GetComponent<MyMatchResultView>();
        view.result = result;

        return view;
    }

    void Start() {

        LeagueStatusVO logic = CookieForLeague.currentLeagueData;
        // Goal coins are the contract's per-goal award times goals; e.g. an award of 50 and 2
        // goals gives 100 coins, and at ratio 1 the experience is ceil(10*1*2) = 20.
        setGoal(logic.myContract.goalAward * result.playerGoals, getExpByGoal(result.playerGoals));
        setAssit(logic.myContract.assitAward * result.playerAssist, getExpByAssit(result.playerAssist));

        setSalary(logic.myContract.salary);

        // The win bonus requires both a win for the player's team and the shoes buff; otherwise
        // setWin(0) hides the row.
        if (result.isWin(logic.myTeam) && ShoesBuff.addCoinWhenWin) {
            int add = watchAdAwardCoins;
            setWin(add);
            _totalCoin += add;
        } else {
            setWin(0);
        }

        //Bullseye!
        int bullEyeCoin = 200;
        setBullEye(result.hitBullEye, bullEyeCoin);
        if (result.hitBullEye) {
            _totalCoin += bullEyeCoin;
        }

        setMatchExp(getExpByMatch());
        setPass(getExpByPass(result.passSucess));
        setDribble(getExpByDribble(result.dribbleSucess));
        setMan(result.isManOfMatch);

        // Salary, goal and assist coins are added here on top of any win and bullseye coins
        // already counted.
        _totalCoin += logic.myContract.salary + logic.myContract.goalAward * result.playerGoals + logic.myContract.assitAward * result.playerAssist;


        // Man-of-the-match experience is added separately below, only when the player earned it.
        _totalExp = getExpByMatch() + getExpByPass(result.passSucess) + getExpByDribble(result.dribbleSucess)
                    + getExpByGoal(result.playerGoals) + getExpByAssit(result.playerAssist);

        if (result.isManOfMatch) {
            _totalExp += getExpByMan();
        }

        // Boost experience is a fraction of the base total, rounded; e.g. 25 base exp with a 0.2
        // boost gives 5 extra.
        _extraExp = Mathf.RoundToInt(_totalExp * LeagueSession.instance.expBoost.expBoost);
        // Coin boost is a flat salary bonus plus per-goal and per-assist bonuses; e.g. 20 + 10*2
        // goals + 5*1 assist = 45.
        _extraCoin = LeagueSession.instance.coinBoost.addSalary + LeagueSession.instance.coinBoost.addGoalAward * result.playerGoals
                    + LeagueSession.instance.coinBoost.addAssistAward * result.playerAssist;

        setTotalExp(_totalExp, _extraExp);
        setTotalCoins(_totalCoin, _extraCoin);

        // Close stays disabled until showBtns runs a frame later.
        closeBtn = transform.Find("Panel/bottom/closeBtn").GetComponent<Button>();
        closeBtn.interactable = false;

        // Hidden here; showBtns decides whether to show it.
        adBtn = transform.Find("Panel/total/coin/adBtn").GetComponent<Button>();
        adBtn.gameObject.SetActive(false);

        // The free-energy icon starts fully transparent; setTotalExp fades it in when a free
        // energy is due.
        CanvasGroup energyCg = transform.Find("Panel/total/expBar/energy").GetComponent<CanvasGroup>();
        energyCg.alpha = 0;

        StartCoroutine(showBtns());
    }

    IEnumerator showBtns() {
        // Waits one frame before enabling the buttons.
        yield return null;
        
        bool needShowReward = false;
        if (result.isWin(CookieForLeague.currentLeagueData.myTeam) && ShoesBuff.addCoinWhenWin) {
            needShowReward = true;
        }

        closeBtn.interactable = true;

        // The ad is offered only when the win bonus applied and no ad was rewarded at this week
        // count; the static starts at -2, so the first qualifying match passes.
        if (needShowReward && _watchAdRound != CookieForLeague.currentLeagueData.totalWeeks) {
            adBtn.gameObject.SetActive(true);
        }
    }

    void setSalary(int coin) {

        float delay = 0;
        
        TextMeshProUGUI txt = transform.Find("Panel/content/salary/coin/Text").GetComponent<TextMeshProUGUI>();

        // Counts from whatever number the label already shows (0 if it does not parse) up to the
        // target, rewriting the label on each tween step.
        int v = 0;
        int.TryParse(txt.text, out v);
        DOTween.To(() => { return v; }, p => { v = p; txt.text = v.ToString(); }, coin, time)
                    .SetDelay(delay);


        playRenderEffect(transform.Find("Panel/content/salary"));
    }

    void setWin(int coin) {
        float delay = 0;
        TextMeshProUGUI txt = transform.Find("Panel/content/win/coin/Text").GetComponent<TextMeshProUGUI>();

        int v = 0;
        int.TryParse(txt.text, out v);
        DOTween.To(() => { return v; }, p => { v = p; txt.text = v.ToString(); }, coin, time)
                    .SetDelay(delay);


        // A zero win bonus hides the whole row instead of showing 0.
        if (coin > 0) {
            playRenderEffect(transform.Find("Panel/content/win"));
        } else {
            transform.Find("Panel/content/win").gameObject.SetActive(false);
        }
    }

    void setMatchExp(int exp) {
        float delay = 0f;

        TextMeshProUGUI txt2 = transform.Find("Panel/content/match/exp/Text").GetComponent<TextMeshProUGUI>();

        int v2 = 0;
        int.TryParse(txt2.text, out v2);
        DOTween.To(() => { return v2; }, p => { v2 = p; txt2.text = v2.ToString(); }, exp, time)
                    .SetDelay(delay);

        playRenderEffect(transform.Find("Panel/content/match"));
    }

    void setGoal(int coin, int exp) {
        float delay = 0;
        TextMeshProUGUI txt = transform.Find("Panel/content/goal/coin/Text").GetComponent<TextMeshProUGUI>();

        int v = 0;
        int.TryParse(txt.text, out v);
        DOTween.To(() => { return v; }, p => { v = p; txt.text = v.ToString(); }, coin, time)
                    .SetDelay(delay);

        TextMeshProUGUI txt2 = transform.Find("Panel/content/goal/exp/Text").GetComponent<TextMeshProUGUI>();

        int v2 = 0;
        int.TryParse(txt2.text, out v2);
        DOTween.To(() => { return v2; }, p => { v2 = p; txt2.text = v2.ToString(); }, exp, time)
                    .SetDelay(delay);


        // The description reads the localized word followed by " x " and the goal count.
        transform.Find("Panel/content/goal/descTxt").GetComponent<TextMeshProUGUI>().text = LM.getText("goal") + " x " + result.playerGoals;


        // The row is hidden when the goal coins are 0, whatever the experience value is.
        if (coin == 0) {
            transform.Find("Panel/content/goal").gameObject.SetActive(false);
        } else {
            playRenderEffect(transform.Find("Panel/content/goal"));
        }
    }


    void setAssit(int coin, int exp) {

        float delay = 0f;
        TextMeshProUGUI txt = transform.Find("Panel/content/assist/coin/Text").GetComponent<TextMeshProUGUI>();

        int v = 0;
        int.TryParse(txt.text, out v);
        DOTween.To(() => { return v; }, p => { v = p; txt.text = v.ToString(); }, coin, time)
                    .SetDelay(delay);

        TextMeshProUGUI txt2 = transform.Find("Panel/content/assist/exp/Text").GetComponent<TextMeshProUGUI>();

        int v2 = 0;
        int.TryParse(txt2.text, out v2);
        DOTween.To(() => { return v2; }, p => { v2 = p; txt2.text = v2.ToString(); }, exp, time)
                    .SetDelay(delay);

        transform.Find("Panel/content/assist/descTxt").GetComponent<TextMeshProUGUI>().text = LM.getText("assist") + " x " + result.playerAssist;

        // As with goals, visibility depends on the coin amount only.
        if (coin == 0) {
            transform.Find("Panel/content/assist").gameObject.SetActive(false);
        } else {
            playRenderEffect(transform.Find("Panel/content/assist"));
        }
    }

    void setDribble(int exp) {

        float delay = 0;
        TextMeshProUGUI txt2 = transform.Find("Panel/content/dribble/exp/Text").GetComponent<TextMeshProUGUI>();

        int v2 = 0;
        int.TryParse(txt2.text, out v2);
        DOTween.To(() => { return v2; }, p => { v2 = p; txt2.text = v2.ToString(); }, exp, time)
                    .SetDelay(delay);

        transform.Find("Panel/content/dribble/descTxt").GetComponent<TextMeshProUGUI>().text = LM.getText("dribble") + " x " + result.dribbleSucess;

        // Dribble and pass rows have no coins, so their experience decides visibility.
        if (exp == 0) {
            transform.Find("Panel/content/dribble").gameObject.SetActive(false);

        } else {
            playRenderEffect(transform.Find("Panel/content/dribble"));
        }
    }

    void setPass(int exp) {
        float delay = 0;
        TextMeshProUGUI txt2 = transform.Find("Panel/content/pass/exp/Text").GetComponent<TextMeshProUGUI>();

        int v2 = 0;
        int.TryParse(txt2.text, out v2);
        DOTween.To(() => { return v2; }, p => { v2 = p; txt2.text = v2.ToString(); }, exp, time)
                    .SetDelay(delay);

        transform.Find("Panel/content/pass/descTxt").GetComponent<TextMeshProUGUI>().text = LM.getText("pass") + " x " + result.passSucess;

        if (exp == 0) {
            transform.Find("Panel/content/pass").gameObject.SetActive(false);
        } else {
            playRenderEffect(transform.Find("Panel/content/pass"));
        }
    }

    void setTotalCoins(int coin, int extraCoin, bool needDelay = true) {
        // The total waits for the rows to play in; e.g. renderIndex 5 gives 5*0.3+1 = 2.5 s, while
        // the ad refresh passes needDelay false to update at once.
        float delay = needDelay ? renderIndex * 0.3f + 1f : 0;

        TextMeshProUGUI txt2 = transform.Find("Panel/total/coin/Text").GetComponent<TextMeshProUGUI>();

        int v2 = 0;
        int.TryParse(txt2.text, out v2);
        var T = DOTween.To(() => { return v2; }, p => { v2 = p; txt2.text = v2.ToString(); }, coin, time)
                    .SetDelay(delay);

        int k = 0;
        // During the first 40% of the count, every fourth update plays a sound at 0.8 volume, with
        // pitch creeping up by 0.0001 per update.
        T.OnUpdate(delegate () {
            if (T != null) {
                if (T.ElapsedPercentage() < 0.4f) {
                    if (k++ % 4 == 0) {
                        SoundManager.playSound(SoundManager.instance.woong, 0, 0.8f, 1 + k * 0.0001f);
                    }
                }
            }
        });

        // An immediate update, such as the ad reward, plays one full-volume sound instead.
        if (delay == 0) {
            SoundManager.playSound(SoundManager.instance.woong, 0, 1f, 1f);
        }

        TextMeshProUGUI txt3 = transform.Find("Panel/total/coin/extra/extraTxt").GetComponent<TextMeshProUGUI>();
        int v3 = 0;
        int.TryParse(txt3.text, out v3);
        DOTween.To(() => { return v3; }, p => { v3 = p; txt3.text = v3.ToString(); }, extraCoin, time)
                    .SetDelay(delay);

        // The extra badge and its text turn gray when there is no coin boost and white when there
        // is one.
        if (extraCoin <= 0) {
            transform.Find("Panel/total/coin/extra").GetComponent<Image>().color = Color.gray;
            transform.Find("Panel/total/coin/extra/extraTxt").GetComponent<TextMeshProUGUI>().color = Color.gray;
        } else {
            transform.Find("Panel/total/coin/extra").GetComponent<Image>().color = Color.white;
            transform.Find("Panel/total/coin/extra/extraTxt").GetComponent<TextMeshProUGUI>().color = Color.white;
        }
    }

    void setTotalExp(int exp, int exp2) {
        float delay = 0;
        TextMeshProUGUI txt2 = transform.Find("Panel/total/expBar/Text").GetComponent<TextMeshProUGUI>();

        int v2 = 0;
        int.TryParse(txt2.text, out v2);
        DOTween.To(() => { return v2; }, p => { v2 = p; txt2.text = v2.ToString(); }, exp, time)
                    .SetDelay(renderIndex * 0.3f + 1f);


        TextMeshProUGUI txt3 = transform.Find("Panel/total/expBar/extra/extraTxt").GetComponent<TextMeshProUGUI>();
        int v3 = 0;
        int.TryParse(txt3.text, out v3);
        DOTween.To(() => { return v3; }, p => { v3 = p; txt3.text = v3.ToString(); }, exp2, time)
                    .SetDelay(renderIndex * 0.3f + 1f);

        // Color depends on the stored _extraExp field; a positive extra shows black text on a
        // white badge.
        if (_extraExp <= 0) {
            transform.Find("Panel/total/expBar/extra").GetComponent<Image>().color = Color.gray;
            transform.Find("Panel/total/expBar/extra/extraTxt").GetComponent<TextMeshProUGUI>().color = Color.gray;
        } else {
            transform.Find("Panel/total/expBar/extra").GetComponent<Image>().color = Color.white;
            transform.Find("Panel/total/expBar/extra/extraTxt").GetComponent<TextMeshProUGUI>().color = Color.black;
        }

        // Fades the energy icon in over half a second when the upcoming round gives a free energy.
        if (haveFreeEnergy()) {
            transform.Find("Panel/total/expBar/energy").GetComponent<CanvasGroup>().DOFade(1, 0.5f);
        }
    }

    void setBullEye(bool value, int coins) {
        if (value) {
            playRenderEffect(transform.Find("Panel/content/bullEye"));

            // Bullseye coins are written directly, without a counting tween.
            transform.Find("Panel/content/bullEye/coin/Text").GetComponent<TextMeshProUGUI>().text = coins.ToString();
        } else {
            transform.Find("Panel/content/bullEye").gameObject.SetActive(false);
        }
    }

    void setMan(bool value){
        if(value){
            int exp = getExpByMan();
            float delay = 0f;
            TextMeshProUGUI txt2 = transform.Find("Panel/content/man/exp/Text").GetComponent<TextMeshProUGUI>();

            int v2 = 0;
            int.TryParse(txt2.text, out v2);
            DOTween.To(() => { return v2; }, p => { v2 = p; txt2.text = v2.ToString(); }, exp, time)
                        .SetDelay(delay);

            playRenderEffect(transform.Find("Panel/content/man"));

        }else{
            transform.Find("Panel/content/man").gameObject.SetActive(false);
        }
    }



    /// <summary>
    /// Every experience source is a base value times the difficulty ratio, rounded up; e.g. at
    /// ratio 1.5 the match gives ceil(4.5) = 5.
    /// </summary>
    public int getExpByMatch() {
        return Mathf.CeilToInt(3 * getExpRatio());
    }

    public int getExpByGoal(int v) {
        return Mathf.CeilToInt(10 * getExpRatio() * v);
    }

    public int getExpByAssit(int v) {
        return Mathf.CeilToInt(4 * getExpRatio() * v);
    }

    /// <summary>
    /// e.g. 3 successful passes at ratio 1.5 give ceil(2*1.5*3) = 9.
    /// </summary>
    public int getExpByPass(int v) {
        return Mathf.CeilToInt(2 * getExpRatio() * v);
    }

    public int getExpByDribble(int v) {
        return Mathf.CeilToInt(2 * getExpRatio() * v);
    }

    public int getExpByMan(){
        return Mathf.CeilToInt(3 * getExpRatio());
    }

    /// <summary>
    /// Difficulty 1 or below gives 1, difficulty 2 gives 1.5, and 3 or above gives 2.
    /// </summary>
    float getExpRatio() {
        int diff = LeagueConfProxy.instance.getLeagueVOByIndex(CookieForLeague.currentLeagueData.myLeagueIndex).difficulty;
        if (diff <= 1) {
            return 1f;
        }

        if (diff == 2) {
            return 1.5f;
        }

        if (diff >= 3) {
            return 2f;
        }

        return 1f;
    }

    /// <summary>
    /// Static, so it outlives each view; it holds the totalWeeks value at which an ad reward was
    /// last granted.
    /// </summary>
    static int _watchAdRound = -2;

    /// <summary>
    /// Ignored after a reward was granted; without a ready rewarded ad, it shows an alert and
    /// leaves the button visible.
    /// </summary>
    public void watchAD() {
        if (_adShown) {
            return;
        }

        bool adsReady = ShowAwardADCommand.haveRewardAds;
        if (!adsReady) {
            Alert.create(LM.getText("noAdsForNow"));
            return;
        }

        AM.instance.logEvent("matchAdsClick");

        SoundManager.playSound(SoundManager.instance.btnClickSound, 0f, 1f, 1f);
        new ShowAwardADCommand().excute(onAdComplete);
        // Hides the button right after launching the ad so it cannot start a second one.
        adBtn.gameObject.SetActive(false);
    }

    bool _adShown = false;
    bool _destroyed = false;

    void onAdComplete() {
        // The ad callback can arrive after the view is gone; this stops it from touching destroyed
        // UI.
        if (_destroyed) {
            return;
        }

        // Adds the ad coins to the base total and recounts the total at once.
        _totalCoin += watchAdAwardCoins;
        setTotalCoins(_totalCoin, _extraCoin, false);
        _adShown = true;

        AM.instance.logEvent("matchAdsFinish");

        LeagueSession.instance.showAwardAD = true;

        // Recording the week count keeps showBtns from offering the ad again for this week.
        _watchAdRound = CookieForLeague.currentLeagueData.totalWeeks;
    }

    void OnDestry() {
        _destroyed = true;
    }

    public void onOk() {
        // While a league save thread exists, the press is ignored entirely and nothing is granted.
        if(SaveLeagueThread.instance != null) {
            return;
        }
        
        if (haveFreeEnergy()) {
            // Grants one energy when the boost's free-energy round is due, matching the icon shown
            // in setTotalExp.
            EnergyControler.instance.addEnergy(1, false);
        }

        // Pays base plus boost amounts for both coins and experience.
        CoinUtil.changeCoin(_totalCoin + _extraCoin, false);

        ExpUtil.addExp(_totalExp + _extraExp, false);

        result.usedGems = 0;
        new UpdateUsingItemCommand().excute(false);
        CookieForLeague.saveCurrentLeague(true);


        // Opens the all-matches summary 0.8 s later, after the zoom-out hide starts.
        DelayCall.call(delegate {
            AllMatchResultView.create();
        }, 0.8f);

        GetComponentInChildren<UIZoomEffect>().hide();

        // Notifies the session that exp, coins and gems changed so other views can refresh.
        LeagueSession.instance.onExpChange();
        LeagueSession.instance.onCoinChange();
        LeagueSession.instance.onGemChange();

        // Goals and assists feed cumulative achievement counters by their match counts.
        if (result.playerGoals > 0) {
            AchievementUtil.increase("com.bravavel.footballlegend.achievement.1000goals", result.playerGoals);
        }

        if (result.playerAssist > 0) {
            AchievementUtil.increase("com.bravavel.footballlegend.achievement.500assists", result.playerAssist);
        }

        if(result.isManOfMatch){
            // Star-man achievement unlocks once the league history counts at least 10
            // man-of-the-match awards.
            if(new HistoryParser(MakeHistroyVOUtil.make(CookieForLeague.currentLeagueData)).starManNum >= 10){
                AchievementUtil.unlock("com.bravavel.footballlegend.achievement.starman");
            }
        }

        SoundManager.playSound(SoundManager.instance.btnClickSound, 0f, 1f, 1f);
    }

    /// <summary>
    /// Returns true when any in-use boost item has a free-energy period and the next round is a
    /// multiple of it; e.g. a period of 3 with 5 rounds used gives 6 % 3 == 0, so true.
    /// </summary>
    bool haveFreeEnergy() {
        LeagueStatusVO logic = CookieForLeague.currentLeagueData;
        for (int i = 0; i < logic.usingItems.Count; i++) {
            BoughtItemVO v = logic.usingItems[i];
            if (v.item is BoostVO) {
                int freeRound = (v.item as BoostVO).freeEnergyRound;
                if (freeRound > 0 && ((v.totalUsedRounds + 1) % freeRound == 0) && (v.totalUsedRounds + 1) > 0) {
                    return true;
                }
            }
        }

        return false;
    }

    void Awake() {
        instance = this;
    }

    void OnDestroy() {
        instance = null;
        _destroyed = true;
    }

    void playSoundForRenderEffect() {
        // Each later row sounds slightly higher; e.g. renderIndex 3 gives pitch 1.06.
        float pitch = 1 + (renderIndex) * 0.02f;
        SoundManager.playSound(SoundManager.instance.dong, 0f, 1, pitch);
    }

    /// <summary>
    /// The boost badges only show a hint explaining that a boost item is needed.
    /// </summary>
    public void onClickExpBoost() {
        GameHint.create(LM.getText("needExpBoost"), Color.white);
    }

    public void onClickCoinBoost() {
        GameHint.create(LM.getText("needCoinBoost"), Color.white);
    }
}
