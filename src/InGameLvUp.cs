/*
 * Switches an in-game panel between an experience gauge (Exp) and a level-up view (LvUp). After
 * either Set call one is active and the other hidden. The click handlers and AddExp have empty
 * bodies.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameLvUp : MonoBehaviour {
    public GameObject Exp;
    public GameObject LvUp;

    public Image ExpBarGauge;

	public LocalizationItem SkillPoint;

	public Text AtkPoint;
	public Text HPPoint;
	public Text DashGaugePoint;
	public Text AttackDelayPoint;

	public LocalizationItem Lv_Value;
    public GameObject LvMax_Value;

    public void AddExp() {
    }

    public void SetSkillUpButton() {
        if (Exp.activeSelf) {
            Exp.SetActive(false);
        }

        if (!LvUp.activeSelf) {
            LvUp.SetActive(true);
        }
    }

    public void SetLevelGauge() {
        if (!Exp.activeSelf) {
            Exp.SetActive(true);
        }

        if (LvUp.activeSelf) {
            LvUp.SetActive(false);
        }
    }

	public void Click_Attack() {
	}

	public void Click_HP() {
	}

	public void Click_DashGauge() {
	}

	public void Click_AttackDelay() {
	}
}
