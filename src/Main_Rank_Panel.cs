/*
 * Runs a two-tab leaderboard panel, top ranking and hall of fame, each listed in its own
 * EnhancedScroller. Opening a tab hides both scrollers, then fills the chosen one from a server
 * request when IRVManager reports a connection, or from JSON cached in LocalDataManager when
 * offline. Ranking data passes through RankingManager.rankData before SetList_Rank copies it into
 * rankDataList, while hall-of-fame responses go straight into frameDataList. Start hands the
 * scrollers two nested delegates, which serve cell counts and cell views from those lists through
 * Main.Instance.main_Rank_Panel.
 */
using UnityEngine;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;
using JsonFx.Json;
using DefineType;
using System;

// Main Panel | Rank Panel

public class Main_Rank_Panel : MonoBehaviour {

    public EnhancedScrollerCellView cellViewPrefab;
	public EnhancedScroller ScrollView_Rank;
    public EnhancedScroller ScrollView_Fame;

    /// <summary>
    /// Built in Start and handed to the scrollers; each one serves its scroller's cell count and
    /// cell views.
    /// </summary>
    ScrollView_Rank_Delegate scrollView_Rank_Delegate;
    ScrollView_Frame_Delegate scrollView_Frame_Delegate;

    public GameObject ItemRank;

    public Text textMyRank; 
    public Text textMyScore; 
    public Text textMyNickName;
    public Text textNorank;

    public GameObject Text_Score;
    public GameObject Text_Name;

    public GameObject scrollView_Content;
    public ContentSizeFitter contentSizeFitter;
    public Scrollbar scrollBar;

    public GameObject Tap_Rank_on;
    public GameObject Tap_Rank_off;
    public GameObject Tap_Frame_on;
    public GameObject Tap_Frame_off;

    public GameObject TopRank;
    public GameObject HallofFrame;

    /// <summary>
    /// Cell data for the rank scroller. Its Count doubles as the loaded flag in Show_Rank, so an
    /// empty list means fetch again.
    /// </summary>
    SmallList<RES_GetRank_Item> rankDataList = new SmallList<RES_GetRank_Item>();
    /// <summary>
    /// Same role for the hall-of-fame scroller, checked by Show_Frame.
    /// </summary>
    SmallList<RES_GetHallofFame_Item> frameDataList = new SmallList<RES_GetHallofFame_Item>();

    /// <summary>
    /// Switches to the ranking tab. Both scrollers are hidden first, and the rank scroller only
    /// reappears once data is applied, so when offline with no cache it stays hidden.
    /// </summary>
    public void Click_Rank()
    {
        Tap_Rank_on.SetActive(true);
        Tap_Rank_off.SetActive(false);
        Tap_Frame_on.SetActive(false);
        Tap_Frame_off.SetActive(true);

        ScrollView_Rank.gameObject.SetActive(false);
        ScrollView_Fame.gameObject.SetActive(false);

        TopRank.SetActive(true);
        HallofFrame.SetActive(false);

        Show_Rank();
    }

    public void Click_Frame()
    {
        Tap_Rank_on.SetActive(false);
        Tap_Rank_off.SetActive(true);
        Tap_Frame_on.SetActive(true);
        Tap_Frame_off.SetActive(false);

        ScrollView_Rank.gameObject.SetActive(false);
        ScrollView_Fame.gameObject.SetActive(false);

        TopRank.SetActive(false);
        HallofFrame.SetActive(true);

        Show_Frame();
    }

    public void Start()
    {
        scrollView_Rank_Delegate = new ScrollView_Rank_Delegate();
        scrollView_Frame_Delegate = new ScrollView_Frame_Delegate();
        ScrollView_Rank.Delegate = scrollView_Rank_Delegate;
        ScrollView_Fame.Delegate = scrollView_Frame_Delegate;
    }

    /// <summary>
    /// Server callback for the rank request. On Success the raw JSON is cached under RankJSON for
    /// offline use before parsing, then the shared RankingManager data is replaced. On Fail nothing
    /// happens, and the rank scroller stays hidden from Click_Rank.
    /// </summary>
    public void Protocol_GetRank_Complete(DefineType.ResponseCode rCode, string rDataStr)
    {

        if (rCode == ResponseCode.Success)
        {
            Singleton<LocalDataManager>.Instance.SetData("RankJSON", rDataStr);

            RES_GetRank rData = JsonReader.Deserialize<RES_GetRank>(rDataStr);

            Singleton<RankingManager>.Instance.rankData = rData;

            Main.Instance.button_Rank.OnEnable();

            ScrollView_Rank.Awake_Force();
            // Uses the tab state when the response arrives: if the user switched to hall of fame
            // while waiting, the list is still filled but stays hidden.
            ScrollView_Rank.gameObject.SetActive(TopRank.activeSelf);

            SetList_Rank();
        }
        else if (rCode == ResponseCode.Fail)
        {
        }
    }

    /// <summary>
    /// Loads on first view only. While rankDataList is empty, it either requests from the server,
    /// with the result arriving later in Protocol_GetRank_Complete, or parses the cached JSON; a
    /// missing cache shows nothing. A server list with zero entries leaves the list empty, so every
    /// visit requests again.
    /// </summary>
    public void Show_Rank()
    {
        if (rankDataList.Count == 0)
        {
            if (Singleton<IRVManager>.Instance.IsConnected() == true)
            {
                Protocol_GetRank.Request(Protocol_GetRank_Complete);
            }
            else
            {
                string rankJsonStr = Singleton<LocalDataManager>.Instance.GetData("RankJSON");

                if (rankJsonStr != null)
                {
                    RES_GetRank rankData = JsonReader.Deserialize<RES_GetRank>(rankJsonStr);
                    Singleton<RankingManager>.Instance.rankData = rankData;

                    Main.Instance.button_Rank.OnEnable();

                    ScrollView_Rank.Awake_Force();
                    ScrollView_Rank.gameObject.SetActive(true);

                    SetList_Rank();
                }
            }
        }
        else
        {
            // Already loaded: rebuilds from RankingManager.rankData, which picks up any SetMyRank
            // changes without a new request.
            ScrollView_Rank.Awake_Force();
            ScrollView_Rank.gameObject.SetActive(true);

            SetList_Rank();
        }
    }

    /// <summary>
    /// Hall-of-fame callback. Unlike ranks, the parsed data is not kept anywhere shared but goes
    /// straight into frameDataList.
    /// </summary>
    public void Protocol_GetHallofFame_Complete(DefineType.ResponseCode rCode, string rDataStr)
    {
        if (rCode == ResponseCode.Success)
        {
            Singleton<LocalDataManager>.Instance.SetData("HallofFrameJSON", rDataStr);

            RES_GetHallofFame rData = JsonReader.Deserialize<RES_GetHallofFame>(rDataStr);

            ScrollView_Fame.Awake_Force();
            ScrollView_Fame.gameObject.SetActive(HallofFrame.activeSelf);

            SetList_Frame(rData);
        }
        else if (rCode == ResponseCode.Fail)
        {
        }
    }

    /// <summary>
    /// Same load-once pattern as Show_Rank, keyed on frameDataList and the HallofFrameJSON cache.
    /// </summary>
    public void Show_Frame()
    {
        if (frameDataList.Count == 0)
        {
            if (Singleton<IRVManager>.Instance.IsConnected() == true)
            {
                Protocol_GetHallofFame.Request(Protocol_GetHallofFame_Complete);
            }
            else
            {
                string frameJsonStr = Singleton<LocalDataManager>.Instance.GetData("HallofFrameJSON");

                if (frameJsonStr != null)
                {
                    RES_GetHallofFame rData = JsonReader.Deserialize<RES_GetHallofFame>(frameJsonStr);

                    ScrollView_Fame.Awake_Force();
                    ScrollView_Fame.gameObject.SetActive(true);

                    SetList_Frame(rData);
                }
            }
        }
        else
        {
            ScrollView_Fame.Awake_Force();
            ScrollView_Fame.gameObject.SetActive(true);

            // Passing null makes SetList_Frame keep the current list and skip ReloadData.
            SetList_Frame(null);
        }
    }

    /// <summary>
    /// Always opens on the ranking tab, whichever tab was shown last.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);

        Click_Rank();
    }

    public void Click_Close()
    {
        Singleton<GameSoundManager>.Instance.PlayClick();
        gameObject.SetActive(false);
    }


    // // // Ranking // // //

    public void SetList_Rank()
    {
        // Fills the own-rank row and rebuilds the list from RankingManager.rankData, which must
        // already be set when this runs.
        ItemRank.SetActive(true);

        // A null MyRank means the player has no rank: the no-rank text replaces the rank, score
        // and name fields and their labels.
        if (Singleton<RankingManager>.Instance.rankData.MyRank != null)
        {
            textMyRank.gameObject.SetActive(true);
            textMyScore.gameObject.SetActive(true);
            textMyNickName.gameObject.SetActive(true);
            textNorank.gameObject.SetActive(false);
            Text_Score.SetActive(true);
            Text_Name.SetActive(true);

            textMyRank.text = Singleton<RankingManager>.Instance.rankData.MyRank.Rank.ToString();
            textMyScore.text = Singleton<RankingManager>.Instance.rankData.MyRank.BestScore.ToString();
            // The name shown comes from the device ID service, not from MyRank.NickName.
            textMyNickName.text = Singleton<InstantDeviceID>.Instance.GetNickName();
        }
        else
        {
            textMyRank.gameObject.SetActive(false);
            textMyScore.gameObject.SetActive(false);
            textMyNickName.gameObject.SetActive(false);
            textNorank.gameObject.SetActive(true);
            Text_Score.SetActive(false);
            Text_Name.SetActive(false);
        }


        // Cleared before refilling so repeated calls don't stack duplicates; a null TopRankList
        // leaves zero cells.
        rankDataList.Clear();

        if(Singleton<RankingManager>.Instance.rankData.TopRankList != null)
        {
            foreach(RES_GetRank_Item item in Singleton<RankingManager>.Instance.rankData.TopRankList)
            {
                rankDataList.Add(item);
            }
        }

        ScrollView_Rank.ReloadData();
    }

    // // // Hall of Frame // // //
    public void SetList_Frame(RES_GetHallofFame rData)
    {
        // A null rData keeps frameDataList as it is and does not reload; a non-null one replaces
        // the list, which stays empty if HallofFameList is null.
        if (rData != null)
        {
            frameDataList.Clear();

            if (rData.HallofFameList != null)
            {
                foreach (RES_GetHallofFame_Item item in rData.HallofFameList)
                {
                    frameDataList.Add(item);
                }
            }

            ScrollView_Fame.ReloadData();
        }
    }

    /// <summary>
    /// Serves the rank scroller. It reads the list through Main.Instance.main_Rank_Panel rather
    /// than through the panel that created it, and gives every cell a fixed 100-unit size.
    /// </summary>
    private class ScrollView_Rank_Delegate : IEnhancedScrollerDelegate
    {
        public int GetNumberOfCells(EnhancedScroller scroller)
        {
            return Main.Instance.main_Rank_Panel.rankDataList.Count;
        }

        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
        {
            return 100.0f;
        }

        public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
            // Asks the scroller for a cell from the shared prefab; the as-cast gives null if the
            // prefab is not a RankItem.
            RankItem cellView = scroller.GetCellView(Main.Instance.main_Rank_Panel.cellViewPrefab) as RankItem;

            // Names the cell after its data index, e.g. Cell 3 for dataIndex 3.
            cellView.name = "Cell " + dataIndex.ToString();
            cellView.SetRank(Main.Instance.main_Rank_Panel.rankDataList[dataIndex].NickName, Main.Instance.main_Rank_Panel.rankDataList[dataIndex].Rank.ToString(), Main.Instance.main_Rank_Panel.rankDataList[dataIndex].BestScore.ToString());

            return cellView;
        }
    }

    /// <summary>
    /// Same as the rank delegate but for frameDataList, with cells filled through SetFrame.
    /// </summary>
    private class ScrollView_Frame_Delegate : IEnhancedScrollerDelegate
    {
        public int GetNumberOfCells(EnhancedScroller scroller)
        {
            return Main.Instance.main_Rank_Panel.frameDataList.Count;
        }

        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
        {
            return 100.0f;
        }

        public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
            RankItem cellView = scroller.GetCellView(Main.Instance.main_Rank_Panel.cellViewPrefab) as RankItem;

            cellView.name = "Cell " + dataIndex.ToString();
            // The achievement date is formatted with ToShortDateString, so its look follows the
            // current culture.
            cellView.SetFrame(Main.Instance.main_Rank_Panel.frameDataList[dataIndex].AchievementDate.ToShortDateString(), Main.Instance.main_Rank_Panel.frameDataList[dataIndex].Rank.ToString(), Main.Instance.main_Rank_Panel.frameDataList[dataIndex].NickName, Main.Instance.main_Rank_Panel.frameDataList[dataIndex].BestScore.ToString(), Main.Instance.main_Rank_Panel.frameDataList[dataIndex].BestKill.ToString());

            return cellView;
        }
    }
}
