/*
 * Counts hits that arrive within comboTime seconds of each other and shows one image per combo
 * step. Reset loads comboTime and comboDamage from the balance data and hides all the images.
 * AddCombo starts or extends the chain and restarts a single UniRx timer. When that timer expires,
 * the chain ends, the count returns to 0 and the images are hidden again.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class ComboManager : MonoBehaviour {
    [HideInInspector]
    public int comboCount = 0;//현재 콤보 횟수
    [HideInInspector]
    public bool comboContinue = false;
    [HideInInspector]
    public float comboTime = 3;//초

    [HideInInspector]
    public float comboDamage = 0.1f;

    public UnityEngine.GameObject[] ComboImgs;

    System.IDisposable timer = Disposable.Empty;

    public void Reset() {
        comboCount = 0;
        comboTime = float.Parse(Singleton<BalanceDataManager>.Instance.GetData("comboTime"));
        comboDamage = float.Parse(Singleton<BalanceDataManager>.Instance.GetData("comboDamage"));
        foreach(GameObject img in ComboImgs) {
            img.SetActive(false);
        }
    }

    public void AddCombo() {
        if(!comboContinue) {
            comboContinue = true;
            comboCount = 1;
        } else {
            comboCount++;
        }
        // Only counts 1 to 7 light an image, at index count minus one, so ComboImgs needs at least
        // seven entries; higher counts still grow but show nothing new.
        if(comboCount <= 7) {
            ComboImgs[comboCount - 1].SetActive(true);
        }
        // Disposing the previous timer first leaves only the latest hit's countdown running.
        timer.Dispose();
        timer = Disposable.Empty;
        timer = Observable.Timer(TimeSpan.FromSeconds(comboTime))
            .Subscribe(_ => {
                comboContinue = false;
                comboCount = 0;
                foreach(GameObject img in ComboImgs) {
                    img.SetActive(false);
                }
            }).AddTo(this);
        print("AddCombo / comboCount = " + this.comboCount);
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
