/*
 * Keeps the session coin count and saves or restores a game in progress. Coins are loaded from and
 * written back to the local data manager, and isChanged skips the write when AddCoin has not been
 * called. SaveGameDatas captures honey, score, line score, ball count, each spawned box under
 * BlockMovePos and the ball start position, and stores them as JSON under the GameSaveData key.
 * LoadGameDatas rebuilds that state, and ResetGameDatas overwrites it with the "NoData" marker.
 * GetData and SetData build the ES2 path from the app ID, the device ID and the key.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;


public class GameLocalDataManager : MonoBehaviour {

    /// <summary>
    /// ObscuredInt keeps the value encrypted in memory and converts implicitly to and from int.
    /// </summary>
    ObscuredInt coin = 0;
    /// <summary>
    /// Set by AddCoin and cleared by SaveLocalData, so several saves in a row write only once per
    /// batch of changes.
    /// </summary>
    bool isChanged = false;

    public void LoadLocalData() {
        coin = Singleton<LocalDataManager>.Instance.GetCoin();
    }

    public void SaveLocalData() {
        if(isChanged) {
            isChanged = false;
            Singleton<LocalDataManager>.Instance.SetCoin(coin);
        }
    }

    /// <summary>
    /// Adds exactly one coin; nothing is persisted until SaveLocalData runs.
    /// </summary>
    public void AddCoin() {
        coin++;
        isChanged = true;
    }
    public void ResetGameDatas() {
        // "NoData" is also what GetData returns when nothing is stored, so after a reset
        // LoadGameDatas reports that there is no saved game.
        SetData("GameSaveData", "NoData");
    }

    public void SaveGameDatas() {
        GameSaveData_Root root = new GameSaveData_Root();
        root.Honey = Singleton<GameScoreManager>.Instance.currentHoney;
        root.Score = Singleton<GameScoreManager>.Instance.currentScore;
        root.LineScore = GamePlay.Instance.gamePlayManager.CurrentMakeLine;
        // The ball count is the number of children under BallStartPos.
        root.BallCount = GamePlay.Instance.gamePlayManager.BallStartPos.childCount;
        root.Blocks = new List<GameSaveData_Block>();
        for(int i = 0; i < GamePlay.Instance.blockPositionSetter.BlockMovePos.childCount; i++) {
            Transform child = GamePlay.Instance.blockPositionSetter.BlockMovePos.GetChild(i);
            // Children the pool does not report as spawned are not saved.
            if(PathologicalGames.PoolManager.Pools["GamePlayPoolManager"].IsSpawned(child)) {
                Box box = child.GetComponent<Box>();
                GameSaveData_Block block = new GameSaveData_Block();
                block.x = box.transform.position.x;
                block.y = box.transform.position.y;
                block.z = box.transform.position.z;
                block.type = box.CurrentType;
                block.count = box.Count;
                root.Blocks.Add(block);
            }
        }
        root.BallPos = new GameSaveData_BallPos();
        root.BallPos.x = GamePlay.Instance.gamePlayManager.BallStartPos.position.x;
        root.BallPos.y = GamePlay.Instance.gamePlayManager.BallStartPos.position.y;
        root.BallPos.z = GamePlay.Instance.gamePlayManager.BallStartPos.position.z;

        string dataValue = JsonFx.Json.JsonWriter.Serialize(root);
        SetData("GameSaveData", dataValue);
    }

    public bool LoadGameDatas() {
        bool isTrue = false;
        string dataValue = GetData("GameSaveData");

        // A missing entry and a reset entry both read as "NoData", which skips all restoring and
        // returns false.
        if(!dataValue.Equals("NoData")) {
            isTrue = true;

            GameSaveData_Root root = JsonFx.Json.JsonReader.Deserialize<GameSaveData_Root>(dataValue);
            // Ball setup is restored first, from the saved line score and ball count, before the
            // scores and boxes.
            GamePlay.Instance.gamePlayManager.SetFirsetBall_ForLoadGameDatas(root.LineScore, root.BallCount);

            Singleton<GameScoreManager>.Instance.currentHoney = root.Honey;
            Singleton<GameScoreManager>.Instance.currentScore = root.Score;
            Singleton<GameScoreManager>.Instance.SetText();

            // Blocks can be null in the JSON, so it is checked before the loop; any box type other
            // than the four handled below is skipped.
            if(root.Blocks != null) {
                for(int i = 0; i < root.Blocks.Count; i++) {
                    GameSaveData_Block block = root.Blocks[i];

                    if(block.type == Box.Type.Block) {
                        // Only Block boxes use their saved count; Gold, Honey and AddBall boxes
                        // are rebuilt from their position alone.
                        GamePlay.Instance.gamePlayManager.MakeBox_Block(block.count, block.x, block.y, block.z);
                    }else if(block.type == Box.Type.Gold) {
                        GamePlay.Instance.gamePlayManager.MakeBox_Gold(block.x, block.y, block.z);
                    }else if(block.type == Box.Type.Honey) {
                        GamePlay.Instance.gamePlayManager.MakeBox_Honey(block.x, block.y, block.z);
                    }else if(block.type == Box.Type.AddBall) {
                        GamePlay.Instance.gamePlayManager.MakeBox_AddBall(block.x, block.y, block.z);
                    }
                }
            }

            // The same saved position is applied to the ball start, shoot and moving points, the
            // arrow view and the bear, so they all begin at one spot.
            GamePlay.Instance.gamePlayManager.BallStartPos.position = new Vector3(root.BallPos.x, root.BallPos.y, root.BallPos.z);
            GamePlay.Instance.gamePlayManager.BallShootPos.position = new Vector3(root.BallPos.x, root.BallPos.y, root.BallPos.z);
            GamePlay.Instance.gamePlayManager.BallMovingPos.position = new Vector3(root.BallPos.x, root.BallPos.y, root.BallPos.z);
            GamePlay.Instance.ballArrowView.transform.position = new Vector3(root.BallPos.x, root.BallPos.y, root.BallPos.z);
            GamePlay.Instance.gamePlayManager.BearPos.position = new Vector3(root.BallPos.x, root.BallPos.y, root.BallPos.z);
        }

        return isTrue;
    }

    public string GetData(string key) {
        string data = "NoData";
        // The path is file "GameSaveData_<AppID>.es" with tag "GameData_<deviceID>_<key>". The
        // existence check omits the encrypt flag, while the load adds encrypt=true.
        if(ES2.Exists("GameSaveData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=GameData_" + Singleton<InstantDeviceID>.Instance.GetDeviceID() + "_" + key)) {
            data = ES2.Load<string>("GameSaveData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=GameData_" + Singleton<InstantDeviceID>.Instance.GetDeviceID() + "_" + key + "&encrypt=true");
        }
        return data;
    }
    /// <summary>
    /// Writes with encryption enabled, and GetData reads with the same file, tag and flag.
    /// </summary>
    public void SetData(string key, string data) {
        // Uses the same path as GetData, so data saved under one device ID is not found under
        // another.
        ES2.Save(data, "GameSaveData_" + Singleton<AppSwitch>.Instance.AppID + ".es?tag=GameData_" + Singleton<InstantDeviceID>.Instance.GetDeviceID() + "_" + key + "&encrypt=true");
    }
}
