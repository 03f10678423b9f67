/*
 * Drives the startup screen as a state machine that settles which data files are current, loads
 * game data and then activates scene 1. After the logo wait, the version in the local
 * datafilelist.txt is compared with the one packed in StreamingAssets. The code then either copies
 * the packed files, or fetches the server list and, once the player confirms, downloads each
 * listed file. Every state change is a pair of writes, status plus statusChanged, and Update runs
 * OnStateFirstEnter once per change. Loading fills the progress bar, runs the template-data loads
 * alongside the scene load, and activates the scene when the server time arrives.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UI_GameInit : MonoBehaviour
{
    /// <summary>
    /// Status values for the state machine; OnStateFirstEnter holds the one-time entry step of
    /// each, and Update's per-frame work depends on which one is current.
    /// </summary>
    static int STATE_ERROR = -1;
    static int STATE_LOADBUILTIN = 0;
    static int STATE_CHECKUPDATE = 1;
    static int STATE_UPDATECONFIRM = 2;
    static int STATE_DOWNLOADING = 3;
    static int STATE_APPLYING = 4;
    static int STATE_UPDATEFINISH = 5;
    static int STATE_LOADINGSCENE = 6;
    static int STATE_DOWNLOADFILELIST = 7;
    static int STATE_GETSERVERTIME = 8;
    static int STATE_WAITLOGOANIMATION = 9;

    /// <summary>
    /// Start overwrites this with STATE_WAITLOGOANIMATION, so this initial value only holds before
    /// Start runs.
    /// </summary>
    int status = STATE_DOWNLOADFILELIST;


    public static UI_GameInit Instance;

    public Image progressBar;
    public Text warningtxt;
    public Button btnCancel;
    public Button btnRetry;
    public GameObject retryConfirm;
    public Text loadTxt;
    public Text txtTip;
    public GameObject progressObj;

    /// <summary>
    /// Set to true together with every status change; Update clears it and runs the entry step for
    /// the new status. Being public, it can also be set from other components.
    /// </summary>
    public bool statusChanged;

    /// <summary>
    /// Queue of list entries still to fetch; DownLoadRes takes from the front and StartCopyFilelist
    /// refills it from the newly fetched list.
    /// </summary>
    List<string> filesName = new List<string>();

    /// <summary>
    /// Version from the first line of the local datafilelist.txt, 0 when the file or that line is
    /// missing; read when the logo wait ends.
    /// </summary>
    int oldVersion = 0;

    public Image logoTextImg;
    public Sprite gameNameCn;
    public Sprite gameNameEn;

    /// <summary>
    /// Version from the first line of the datafilelist.txt in StreamingAssets; compared with
    /// oldVersion to decide whether the packed files replace the local ones.
    /// </summary>
    int packageVersion = 0;


    void Awake()
    {
        // Only the first instance to wake is stored.
        if (Instance == null)
            Instance = this;
        // Splits the tips text into one loading tip per line.
        GameConfig.loadingTipStr = ResourcesManager.LoadText(GameConfig.tipsfile).Split('\n');
        LocalizationManager instance = LocalizationManager.GetInstance;
    }



    private void InitMta()
    {
    }

    void Start()
    {
        NetworkManager.LoadUUID();

        if (retryConfirm != null)
            retryConfirm.SetActive(false);
        if (progressBar != null)
            progressBar.fillAmount = 0;

        // Both buttons sit on the one shared warning panel; ClickRetry reads status to tell
        // whether it is confirming an update or retrying after an error.
        btnRetry.onClick.AddListener(ClickRetry);
        btnCancel.onClick.AddListener(ClickCancel);

        logoTextImg.sprite = LocalizationManager.GetInstance.GetSprite(new Sprite[2] { gameNameCn, gameNameEn });
        logoTextImg.SetNativeSize();
        progressBar.fillAmount = 0;

        progressObj.SetActive(false);
        loadTxt.text = TextConstant.common_loadinglabel;

        // Restores saved gift entries; an empty string from ReadFile leaves
        // LocalDataManager.giftSaves as it is.
        string giftJson = LocalDataManager.ReadFile(LocalDataManager.giftSaveFileName);

        if (!giftJson.Equals(""))
        {
            var giftsave = JsonMapper.ToObject<List<GiftSaveStruct>>(giftJson);
            LocalDataManager.giftSaves = giftsave;
        }
        // statusChanged stays false, so the entry step for this state waits until statusChanged is
        // set to true; no code in this class does that while in this state.
        status = STATE_WAITLOGOANIMATION;
        statusChanged = false;
        InitMta();


        // Read once here, before any entry step that compares packageVersion with oldVersion.
        packageVersion = GetPackageVersion();
    }

    /// <summary>
    /// Reads only the first line of the local list file: a file starting with "12" gives 12, a
    /// missing file or empty line gives 0, and a line that is not an integer makes int.Parse throw.
    /// </summary>
    int GetOldVersion()
    {
        int version = 0;
        string filelistPath = GlobalSetting.PATH_LOCAL_WRITE + GlobalSetting.PackagePathByPlatform + "datafilelist.txt";
        if (File.Exists(filelistPath))
        {
            FileStream fs = File.Open(filelistPath, FileMode.Open);
            using (StreamReader sr = new StreamReader(fs))
            {
                string line = sr.ReadLine();
                if (line != null && !line.Equals(""))
                {
                    version = int.Parse(line);
                }
                fs.Close();
                sr.Close();
            }

        }
        return version;
    }
    /// <summary>
    /// Reads the packed list through UnityWebRequest and spins on isDone, so Start does not return
    /// until the text arrives; an empty first line gives version 0.
    /// </summary>
    int GetPackageVersion()
    {
        int version = 0;
        string path = GlobalSetting.PATH_STREAMASSET + "datafilelist.txt";
        string result = "";
        string[] filelist;
        using (UnityWebRequest uwr = UnityWebRequest.Get(path))
        {
            uwr.SendWebRequest();
            while (!uwr.isDone)
            { }
            result = uwr.downloadHandler.text;
        }
        // Only element 0, the version line, is used.
        filelist = result.Split('\n');

        if (!filelist[0].Equals(""))
        {
            version = int.Parse(filelist[0]);
        }
        return version;
    }

    void Update()
    {
        // Loops because an entry step may set a new status and statusChanged again:
        // WAITLOGOANIMATION moves on to DOWNLOADFILELIST or UPDATEFINISH, and UPDATEFINISH to
        // LOADINGSCENE, so several entry steps can run in one frame.
        while (statusChanged)
        {
            statusChanged = false;
            OnStateFirstEnter();
        }

        // Any state not handled below writes 0 to the bar each frame, since ratio starts at 0.
        if (progressBar != null && status != STATE_WAITLOGOANIMATION)
        {
            float ratio = 0;
            if (status == STATE_DOWNLOADING)
            {
                // Grows by 0.1 per second whatever the real download progress is, so the bar fills
                // in about ten seconds; Image.fillAmount is clamped to 1.
                ratio = progressBar.fillAmount + 0.1f * Time.deltaTime;

            }
            else if (status == STATE_LOADINGSCENE)
            {
                // Advances one step per frame, so this phase lasts at least 100 frames.
                if (loadScenProgressValue < 100)
                    loadScenProgressValue++;
                // Maps 0..100 onto the part of the bar after loadSceneStartRatio; with the 0.5 set
                // on update confirm and a value of 40, fill is 0.5 + 0.4 * 0.5 = 0.7.
                ratio = loadSceneStartRatio + loadScenProgressValue / 100.0f * (1f - loadSceneStartRatio);
            }
            else if (status == STATE_GETSERVERTIME)
            {
                ratio = 1f;
            }
            progressBar.fillAmount = ratio;
        }





        // None of these states has per-frame work beyond the bar; coroutines and button handlers
        // move them on.
        if (status == STATE_ERROR)
        {
            return;
        }

        if (status == STATE_LOADBUILTIN)
        {
            return;
        }

        if (status == STATE_DOWNLOADFILELIST)
        {
            return;
        }
        else if (status == STATE_CHECKUPDATE)
        {
            return;
        }
        else if (status == STATE_DOWNLOADING)
        {
            return;
        }
        else if (status == STATE_UPDATECONFIRM)
        {
            return;
        }
        else if (status == STATE_APPLYING)
        {
            return;
        }

        else if (status == STATE_UPDATEFINISH)
        {
            return;
        }

        if (status == STATE_LOADINGSCENE)
        {
            // Leaves loading only when both the 100-frame bar and LoadTemplateData are done; the
            // scene still waits for the server time before it activates.
            if (loadScenProgressValue == 100 && isLoadTemplateDataFinish)
            {
                status = STATE_GETSERVERTIME;
                statusChanged = true;
                return;
            }
        }
    }
    /// <summary>
    /// Runs once per status change, called from Update's loop.
    /// </summary>
    void OnStateFirstEnter()
    {
        Debug.LogWarning("-----------------------------------status:" + status);
        if (status == STATE_ERROR)
        {
            ShowWarningPanel(TextConstant.gameinit_retrytitle, TextConstant.gameinit_retrybtn, TextConstant.gameinit_retrycancel);
        }
        else if (status == STATE_LOADBUILTIN)
        {
        }
        else if (status == STATE_DOWNLOADFILELIST)
        {
            // A fresh install (oldVersion 0) or a newer packed list copies the packed files;
            // otherwise the server list is checked. Example: packed 5 with local 3 copies from
            // StreamingAssets, packed 5 with local 5 asks the server.
            if (oldVersion == 0 || (packageVersion > oldVersion))
            {
                downloadPath = GlobalSetting.PATH_STREAMASSET;
                StartCoroutine(StartCopyFilelist());
            }
            else
            {
                // downloadPath is also the base that LoadFile uses for each file, so the later
                // DOWNLOADING step fetches from this server folder.
                downloadPath = GlobalSetting.FileServerURL + "/hanggamedata/zalvavia/" + GlobalSetting.PackagePathByPlatform;
                StartCoroutine(StartDownloadFilelist());
            }
        }
        else if (status == STATE_CHECKUPDATE)
        {
        }
        else if (status == STATE_DOWNLOADING)
        {
            // Fetches the list again from downloadPath, still the server folder chosen on entering
            // DOWNLOADFILELIST, then downloads each listed file.
            StartCoroutine(StartCopyFilelist());
            progressObj.SetActive(true);
            progressBar.fillAmount = 0;
        }
        else if (status == STATE_UPDATECONFIRM)
        {
            ShowWarningPanel(TextConstant.gameinit_newrestitle, TextConstant.commonbtn_ok, TextConstant.commonbtn_cancel);
        }
        else if (status == STATE_APPLYING)
        {
        }
        else if (status == STATE_UPDATEFINISH)
        {
            progressObj.SetActive(true);
            // Starts the bar at loadSceneStartRatio, which is 0 unless the player confirmed an
            // update.
            progressBar.fillAmount = loadSceneStartRatio;
            // Chains straight into LOADINGSCENE; Update's loop runs that entry step in the same
            // frame.
            status = STATE_LOADINGSCENE;
            statusChanged = true;
            txtTip.text = TextConstant.gameinit_loadingtip;
        }
        else if (status == STATE_LOADINGSCENE)
        {
            GameDataManager.RequestGiftList();
            // Template data and the scene load run as separate coroutines; Update waits for
            // isLoadTemplateDataFinish and the bar before moving on.
            StartCoroutine(LoadTemplateData());
            StartCoroutine(AsyncLoadingScene());
        }
        else if (status == STATE_GETSERVERTIME)
        {
            // The scene stays loaded but inactive until GetServerTimeOver runs.
            NetworkManager.GetServerTime(GetServerTimeOver);
        }
        else if (status == STATE_WAITLOGOANIMATION)
        {
            // Editor runs skip the file-list check and go straight to loading.
            if(Application.platform!= RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
            {
                status = STATE_DOWNLOADFILELIST;
            }else
            {
                status = STATE_UPDATEFINISH;
            }
            statusChanged = true;
            // oldVersion is read here, before Update's loop runs the DOWNLOADFILELIST entry that
            // compares it with packageVersion.
            oldVersion = GetOldVersion();
            Debug.Log("oldVersion =============== " + oldVersion);
        }
    }

    /// <summary>
    /// Lets the load started in AsyncLoadingScene finish and switch scenes; operation was set on
    /// entering LOADINGSCENE, which is the only state that leads to GETSERVERTIME.
    /// </summary>
    void GetServerTimeOver()
    {
        operation.allowSceneActivation = true;
    }


    /// <summary>
    /// Fraction of the bar already used when scene loading starts: 0.5 after an update is
    /// confirmed, otherwise 0.
    /// </summary>
    float loadSceneStartRatio = 0f;
    /// <summary>
    /// Frame counter from 0 to 100 that drives the bar during LOADINGSCENE; it is not tied to
    /// operation.progress.
    /// </summary>
    int loadScenProgressValue = 0;
    AsyncOperation operation;
    IEnumerator AsyncLoadingScene()
    {
        // With allowSceneActivation false, Unity holds the load at 90% and does not activate scene
        // 1 until the flag is set.
        operation = SceneManager.LoadSceneAsync(1);
        operation.allowSceneActivation = false;
        yield return operation;
    }

    bool isLoadTemplateDataFinish = false;
    //加载数据
    IEnumerator LoadTemplateData()
    {
        // Defers the loads below to the end of the frame in which LOADINGSCENE was entered.
        yield return new WaitForEndOfFrame();
        // The loads run back to back with no yield between them, each followed by a tracking event
        // named for the step just finished.
        TemplateDataManager.LoadAllTemplateData();
        MtaForGame.TrackLoadResources("TemplateDataLoadOK");
        ResourcesManager.LoadResources();
        MtaForGame.TrackLoadResources("LoadResourcesOK");
        GameConfig.LoadConfig();
        MtaForGame.TrackLoadResources("LoadConfigOK");

        ResourcesManager.LoadMapInitData();
        MtaForGame.TrackLoadResources("LoadMapInitDataOK");
        MapBuildingManager.Instance.CreateMapParent();
        MtaForGame.TrackLoadResources("CreateMapParentOK");
        MapBuildingManager.Instance.LoadMapEditorData();
        MtaForGame.TrackLoadResources("LoadMapEditorDataOK");
        MapBuildingManager.Instance.GenerateTileMap();
        MtaForGame.TrackLoadResources("GenerateTileMapOK");

        PiaoFuXiangZiManager.UpdatePiaoFuBoxList();
        MtaForGame.TrackLoadResources("UpdatePiaoFuBoxListOK");

        // OpenGuide is read after GameConfig.LoadConfig above, so guide data follows the loaded
        // config.
        if (GameConfig.OpenGuide)
        {
            GameDataManager.LoadGuideData();
            MtaForGame.TrackLoadResources("LoadGuideDataOK");
        }
        // Set only after every step returns; an exception in any step leaves it false, so Update
        // stays in LOADINGSCENE.
        isLoadTemplateDataFinish = true;
    }


    int m_DownloadFileCount;   // 下载的文件数量
    int m_TotalDownloadFileCount;  // 更新的文件总数

    /// <summary>
    /// Starts every file download at once from the server folder, unlike DownLoadRes, which goes
    /// one by one; CheckDownloadFinish then polls the shared counter.
    /// </summary>
    void StartDownloadFiles()
    {
        var waitingDownloadList = GetUpdateFilelist();
        m_TotalDownloadFileCount = waitingDownloadList.Count;
        for (int i = 0; i < waitingDownloadList.Count; i++)
        {
            var line = waitingDownloadList[i];
            string filename = Path.GetFileNameWithoutExtension(line);
            string url = GlobalSetting.FileServerURL + "/hanggamedata/zalvavia/" + GlobalSetting.PackagePathByPlatform + filename.ToLower();

            StartCoroutine(downloadAndWriteFile(url, line));
        }

        StartCoroutine(CheckDownloadFinish());
    }

    /// <summary>
    /// Polls once per frame until each started download has counted itself; a failed file sets
    /// STATE_ERROR without counting, so the poll keeps waiting.
    /// </summary>
    IEnumerator CheckDownloadFinish()
    {
        while (m_DownloadFileCount < m_TotalDownloadFileCount)
        {
            yield return null;
        }
        status = STATE_LOADINGSCENE;
        statusChanged = true;
        WriteNewVersion();
    }



    /// <summary>
    /// Writes to the local folder under the same lowercased, extension-free name that the URL uses.
    /// </summary>
    IEnumerator downloadAndWriteFile(string url, string fileName)
    {
        string name = Path.GetFileNameWithoutExtension(fileName);
        string filePath = GlobalSetting.PATH_LOCAL_WRITE + GlobalSetting.PackagePathByPlatform + name.ToLower();
        Debug.Log("downloadFile urlurlurlurlurlurlurl=== " + url);
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            yield return www.SendWebRequest();

            // A transport error and a non-200 reply both set STATE_ERROR, which shows the retry
            // panel.
            if (www.error != null)
            {
                Debug.Log(www.error);
                status = STATE_ERROR;
                statusChanged = true;
                yield break;
            }
            if (www.responseCode == 200)
            {
                FileTools.CreateFile(filePath, www.downloadHandler.data);
                m_DownloadFileCount++;
                MtaForGame.TrackUpdateResources(fileName);
            }
            else
            {
                status = STATE_ERROR;
                statusChanged = true;
            }
        }
    }

    string newFilelistContext;
    /// <summary>
    /// Copies the kept list text line by line into the local datafilelist.txt, replacing old
    /// content, but only when its version line is higher than oldVersion: version 7 over 6 is
    /// written, 6 over 6 is not. A null text returns at once.
    /// </summary>
    public void WriteNewVersion()
    {
        if (newFilelistContext == null)
            return;
        string content = newFilelistContext;
        Debug.Log("WriteNewVersion>>>>>>>>>>>>>>>>>>>: " + content);
        StreamReader streamReader = new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(content)));
        try
        {

            string firstLine = streamReader.ReadLine();
            if (firstLine != null && !firstLine.Equals(""))
            {
                if (int.Parse(firstLine) > oldVersion)
                {
                    FileStream fs = File.Open(GlobalSetting.PATH_LOCAL_WRITE + GlobalSetting.PackagePathByPlatform + "datafilelist.txt", FileMode.Create);
                    StreamWriter sw = new StreamWriter(fs);
                    sw.WriteLine(firstLine);
                    string line;
                    while ((line = streamReader.ReadLine()) != null)
                    {
                        Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<writeversionline<<<<<<<<<<<<<<: " + line);
                        sw.WriteLine(line);
                    }
                    sw.Close();
                    sw.Dispose();
                    fs.Close();
                    fs.Dispose();
                }
            }
            else
            {
                // An empty version line switches to UPDATEFINISH, overriding the LOADINGSCENE set
                // by both callers; that entry step then returns to LOADINGSCENE.
                status = STATE_UPDATEFINISH;
                statusChanged = true;
            }
        }
        finally
        {
            streamReader.Close();
        }

    }
    /// <summary>
    /// Base folder or URL for the list and for every file fetched by LoadFile; set on entering
    /// DOWNLOADFILELIST.
    /// </summary>
    string downloadPath;
    /// <summary>
    /// Serves both copying the packed files, with downloadPath in StreamingAssets, and downloading
    /// an update, with downloadPath on the server.
    /// </summary>
    public IEnumerator StartCopyFilelist()
    {

        // Makes sure the local folder exists before files are written into it.
        if (!Directory.Exists(GlobalSetting.PATH_LOCAL_WRITE + GlobalSetting.PackagePathByPlatform))
        {
            Directory.CreateDirectory(GlobalSetting.PATH_LOCAL_WRITE + GlobalSetting.PackagePathByPlatform);
        }
        string filelistURl = downloadPath + "datafilelist.txt";
        Debug.Log("StartCopyFilelist================ " + filelistURl);
        using (UnityWebRequest uwr = UnityWebRequest.Get(filelistURl))
        {
            yield return uwr.SendWebRequest();
            while (!uwr.isDone)
            {
                yield return new WaitForEndOfFrame();
            }
            // Any failure ends here with the retry panel, leaving the stored list and counters as
            // they were.
            if (uwr.error != null || uwr.responseCode != 200)
            {
                status = STATE_ERROR;
                statusChanged = true;
                yield break;
            }
            // The list is kept in memory; WriteNewVersion stores it once every file is in.
            newFilelistContext = uwr.downloadHandler.text;
            yield return new WaitForEndOfFrame();
        }

        // Refills the queue from the new list, skipping its version line, and resets both counters
        // for this batch.
        filesName = GetUpdateFilelist();
        m_TotalDownloadFileCount = filesName.Count;
        m_DownloadFileCount = 0;
        DownLoadRes();
    }



    /// <summary>
    /// Fetches queued files one at a time: each success writes the file and calls DownLoadRes
    /// again, so only one request is in flight. Example: queue [a, b] fetches and writes a, then b,
    /// then finds the queue empty.
    /// </summary>
    public void DownLoadRes()
    {
        // An empty queue means every file is in, or the list had none. Only then is the list saved
        // as the local version, so an interrupted update keeps the old version on disk for the
        // next start.
        if (filesName.Count == 0)
        {
            Debug.Log("Version Update Finish!!!  count = " + m_DownloadFileCount);
            status = STATE_LOADINGSCENE;
            statusChanged = true;
            WriteNewVersion();
            return;
        }
        string file = filesName[0];
        // The entry is removed before its request finishes, so after a failure the queue holds
        // only the later files; a retry rebuilds it from a fresh list.
        filesName.RemoveAt(0);
        StartCoroutine(LoadFile(file, (w) =>
        {
            // A failed file stops the chain; files already written stay on disk.
            if (w.error != null || w.responseCode != 200)
            {
                status = STATE_ERROR;
                statusChanged = true;
                return;
            }
            m_DownloadFileCount++;
            ReplaceLocalRes(file, w.downloadHandler.data);
            DownLoadRes();
        }));
    }

    /// <summary>
    /// The URL uses the lowercased name without folder or extension, so "Data/Item.bytes" becomes
    /// downloadPath + "item". The callback runs inside the using block, so it must read the
    /// response before returning.
    /// </summary>
    private IEnumerator LoadFile(string filename, System.Action<UnityWebRequest> onLoaded)
    {
        string name = Path.GetFileNameWithoutExtension(filename);

        string downloadFileURL = downloadPath + name.ToLower();
        Debug.Log("-------downloadFile-------" + downloadFileURL);
        using (UnityWebRequest www = UnityWebRequest.Get(downloadFileURL))
        {
            yield return www.SendWebRequest();

            if (onLoaded != null)
            {
                onLoaded(www);
            }
        }
    }
    /// <summary>
    /// Maps a list entry to its local file by the same naming rule as LoadFile and writes the bytes
    /// there.
    /// </summary>
    private void ReplaceLocalRes(string file, byte[] data)
    {
        string name = Path.GetFileNameWithoutExtension(file);
        string filePath = GlobalSetting.PATH_LOCAL_WRITE + GlobalSetting.PackagePathByPlatform + name.ToLower();

        Debug.Log("ReplaceLocalRes=============" + filePath);
        FileTools.CreateFile(filePath, data);
    }

    /// <summary>
    /// Fetches the server list and decides the next state: a higher version asks the player to
    /// confirm, an equal or lower version or an empty first line goes straight to loading, and an
    /// error shows the retry panel. The text is kept in newFilelistContext.
    /// </summary>
    IEnumerator StartDownloadFilelist()
    {
        if (!Directory.Exists(GlobalSetting.PATH_LOCAL_WRITE + GlobalSetting.PackagePathByPlatform))
        {
            Directory.CreateDirectory(GlobalSetting.PATH_LOCAL_WRITE + GlobalSetting.PackagePathByPlatform);
        }
        string filelistURl = downloadPath + "datafilelist.txt";
        Debug.Log("StartDownloadFilelist>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>: " + filelistURl);

        using (UnityWebRequest www = UnityWebRequest.Get(filelistURl))
        {
            yield return www.SendWebRequest();
            if (www.error != null)
            {
                Debug.Log(www.error);
                status = STATE_ERROR;
                statusChanged = true;
            }
            else
            {
                if (www.responseCode == 200)
                {
                    string results = www.downloadHandler.text;
                    newFilelistContext = results;
                    StreamReader streamReader = new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(results)));
                    try
                    {
                        string firstLine = streamReader.ReadLine();
                        if (firstLine != null && !firstLine.Equals(""))
                        {
                            // A version line that is not an integer makes int.Parse throw, ending
                            // the coroutine without a status change.
                            if (int.Parse(firstLine) > oldVersion)
                            {
                                // With no local version, the server list is written to disk at
                                // once, before any file is downloaded.
                                if (oldVersion == 0)
                                {
                                    FileStream fs = File.Open(GlobalSetting.PATH_LOCAL_WRITE + GlobalSetting.PackagePathByPlatform + "datafilelist.txt", FileMode.OpenOrCreate);
                                    StreamWriter sw = new StreamWriter(fs);
                                    sw.WriteLine(firstLine);
                                    string line;
                                    while ((line = streamReader.ReadLine()) != null)
                                    {
                                        sw.WriteLine(line);
                                    }
                                    sw.Close();
                                    sw.Dispose();
                                    fs.Close();
                                    fs.Dispose();
                                }

                                status = STATE_UPDATECONFIRM;
                                statusChanged = true;
                            }
                            else
                            {
                                status = STATE_UPDATEFINISH;
                                statusChanged = true;
                            }
                        }
                        else
                        {
                            status = STATE_UPDATEFINISH;
                            statusChanged = true;
                        }
                    }
                    finally
                    {
                        streamReader.Close();
                    }
                }
                else
                {
                    status = STATE_ERROR;
                    statusChanged = true;
                }
            }
        }
    }

    /// <summary>
    /// Fills and shows the one shared panel: child 1 of retryConfirm gets the fixed title,
    /// warningtxt gets the message, and the two buttons get the given labels.
    /// </summary>
    void ShowWarningPanel(string title, string okText, string cancelText)
    {
        retryConfirm.transform.GetChild(1).GetComponent<Text>().text = TextConstant.gameinit_warningpaneltitle;
        warningtxt.text = title;
        btnCancel.GetComponentInChildren<Text>().text = cancelText;
        btnRetry.GetComponentInChildren<Text>().text = okText;
        retryConfirm.SetActive(true);
    }

    /// <summary>
    /// Returns the entries of newFilelistContext after its first (version) line, dropping empty
    /// lines; "7\na\n\nb" gives [a, b].
    /// </summary>
    List<string> GetUpdateFilelist()
    {
        List<string> filesName = new List<string>();

        StringReader sr = new StringReader(newFilelistContext);
        sr.ReadLine();
        string line;
        while ((line = sr.ReadLine()) != null)
        {
            if (!line.Equals(""))
                filesName.Add(line);
        }
        sr.Close();
        sr.Dispose();
        return filesName;
    }


    /// <summary>
    /// Application.Quit has no effect in the Editor.
    /// </summary>
    private void ClickCancel()
    {
        MtaForGame.TrackExitGame();
        Application.Quit();
    }
    /// <summary>
    /// The OK button of the shared panel: confirming an update starts the download, and after an
    /// error the file-list step runs again. In any other state it only hides the panel.
    /// </summary>
    void ClickRetry()
    {
        retryConfirm.SetActive(false);

        if (status == STATE_UPDATECONFIRM)
        {
            status = STATE_DOWNLOADING;
            statusChanged = true;
            // The download uses the first half of the bar; scene loading then fills from 0.5 to 1.
            loadSceneStartRatio = 0.5f;
            txtTip.text = TextConstant.gameinit_loadingwarning;
        }
        else if (status == STATE_ERROR)
        {
            status = STATE_DOWNLOADFILELIST;
            statusChanged = true;
        }
    }
}
