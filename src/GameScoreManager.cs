/*
 * Keeps the run's score, gold and honey in anti-cheat integers and copies each into its text label
 * whenever it changes. While the timer from StartMinScore runs, spin added through AddSpin is
 * sampled every tenth of a second, shown as a per-minute rate and then zeroed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class GameScoreManager : Singleton<GameScoreManager>
{
    public Text Var_BestScore;
    public Text Var_Score;
    public Text Var_Gold;
    public Text Var_Honey;
    public Text Var_MinSpin;
    private float spinRotate;
    private bool isHighScore;

    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt currentScore = 0;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt currentGold = 0;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt currentHoney = 0;

    System.IDisposable minScoreDispose = Disposable.Empty;

    protected GameScoreManager()
    {
    }
    
    public void SetTextDiamond()
    {
    }
    public void SetText()
    {
        Var_Score.text = currentScore.ToString();
        Var_Gold.text = currentGold.ToString();
        Var_Honey.text = currentHoney.ToString();
    }
    public void AddSpin(float spin)
    {
        spinRotate += spin;
    }
    public void AddScore(CodeStage.AntiCheat.ObscuredTypes.ObscuredInt num)
    {
        currentScore += num;

        Var_Score.text = currentScore.ToString();
    }

    public void AddScore()
    {
        currentScore += 1;

        Var_Score.text = currentScore.ToString();
    }
    public void AddGold()
    {
        currentGold++;

        Var_Gold.text = currentGold.ToString();
    }

    public void AddHoney()
    {
        currentHoney++;

        Var_Honey.text = currentHoney.ToString();
    }

    public void StartMinScore()
    {
        spinRotate = 0;
        // Disposing the old subscription first stops a second StartMinScore from running two
        // timers that both reset spinRotate.
        minScoreDispose.Dispose();
        minScoreDispose = Disposable.Empty;

        minScoreDispose = Observable.Interval(System.TimeSpan.FromSeconds(0.1))
            .Subscribe(_ =>
            {
                // Degrees per 0.1 s become turns per minute: 720 degrees in one tick gives 720 /
                // 360 * 600 = 1200.
                Var_MinSpin.text = ((int)(spinRotate / 360f * 600f)).ToString();
                spinRotate = 0;
            });
    }

    public void EndMinScore()
    {
        minScoreDispose.Dispose();
        // Setting the field to Disposable.Empty makes a later Dispose call do nothing.
        minScoreDispose = Disposable.Empty;
    }

    public void ResetScore()
    {
        isHighScore = false;
        currentScore = 0;
        // Gold starts from the stored coin total rather than zero, so the label shows stored coins
        // plus any gold gained this run.
        currentGold = Singleton<LocalDataManager>.Instance.GetCoin();
        currentHoney = 0;

        Var_Score.text = currentScore.ToString();
        Var_Gold.text = currentGold.ToString();
        Var_Honey.text = currentHoney.ToString();
        Var_BestScore.text = Singleton<LocalDataManager>.Instance.GetBestScore().ToString();
    }

    #region softcore
    class DataGoldScore{
        public string[] count;
    }
    #endregion
}
