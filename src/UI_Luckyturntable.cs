/*
 * Drives a prize wheel. Start requests the wheel data, and InitRewardsPanel turns it into slot
 * icons, slot counts and the spins-left labels, then reveals the canvas. StartPlay asks the server
 * for a result, and GetReward arms Update, which moves a single highlight around the slots at a
 * steady pace and then slows it down. When the stepping ends, Update marks the winning slot, stops
 * the animators and calls SendRewards to add the prize to the bag. The isrunning flag covers the
 * time from the result request until the wheel stops or the server refuses, and blocks closing and
 * new ad requests during that time.
 */
using Purchasing;
using UI.Common;
using UI.Main;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class UI_Luckyturntable : UIBase
{
    public const string UINAME = "UI_Luckyturntable";
    public static UI_Luckyturntable Instance;
    public Button btnClose;
    public GameObject Chilunxiao;
    public GameObject Chilunda;

    public Button btnVideo;

    public GameObject rewardsPanel;

    public GameObject infoPanel;

    public GameObject lightAnimator;
    /// <summary>
    /// Spins left, taken from the first field of the wheel data. SendRewards lowers it by one per
    /// spin, and ClickVideo refuses at zero or below.
    /// </summary>
    private int limitcount;
    /// <summary>
    /// Flat id/count pairs: slot i uses entries 2i and 2i+1.
    /// </summary>
    private int[] rewardsInfo;

    public Animator animator_dachilun;
    public Animator animator_xiaochilun;
    public Animator animator_lights;
    private string animName_da = "chilun_da";
    private string animName_xiao = "chilun_xiao";
    private string animName_lights = "turntable_light";

    /// <summary>
    /// Slot whose highlight is showing. It starts at 0, and after each spin it is set to the
    /// winning slot, so the next spin's offset counts from there.
    /// </summary>
    private int currentPointIndex = 0;
    private bool isrunning = false;

    #region
    /// <summary>
    /// Child 1 of each filled slot. Its length, the number of slots in the wheel data, sets the
    /// wrap point for the stepping in Update.
    /// </summary>
    private GameObject[] mask;
    #endregion


    public GameObject equipIntroduce;

    public CanvasGroup canvas;


    private void Awake()
    {
        if (Instance == null)
            Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        btnClose.onClick.AddListener(ClickClose);
        btnClose_Back.onClick.AddListener(ClickClose);
        btnVideo.onClick.AddListener(ClickVideo);
        if (GameConfig.SHOWVIPMODE)
            btnVideo.image.sprite = UIManager.Instance.GetVipSprite(UIManager.VIPICON_LUCKYWHEEL);
        transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text = TextConstant.wheeltitle;
        infoPanel.transform.GetChild(0).GetComponent<Text>().text = TextConstant.wheellimitcountlabel;
        infoPanel.transform.GetChild(3).GetComponent<Text>().text = TextConstant.wheelhint;
        NetworkManager.Get(string.Format(GlobalSetting.Url_GetWheelData, NetworkManager.uuid),
            InitRewardsPanel);
    }
    /// <summary>
    /// The body is colon-separated integers: spins left, then an id and a count for each slot. For
    /// example, "3:1001:5:1002:1" gives limitcount 3, rewardsInfo {1001,5,1002,1} and two filled
    /// slots. A non-integer field makes int.Parse throw.
    /// </summary>
    public void InitRewardsPanel(UnityEngine.Networking.UnityWebRequest urw) {
        string body = urw.downloadHandler.text;
        Debug.Log("------------" + body);
        string[] fields = body.Split(':');
        rewardsInfo = new int[fields.Length - 1];
        int[] result = new int[fields.Length];
        for (int i = 0; i < fields.Length; i++)
        {
            result[i] = int.Parse(fields[i]);
            if (i > 0)
                rewardsInfo[i - 1] = result[i];
            }
        mask = new GameObject[rewardsInfo.Length / 2];
        for (int i = 0; i < rewardsInfo.Length / 2; i++)
        {
            GameObject itemGo = rewardsPanel.transform.GetChild(i).gameObject;
            // The slot name holds the item id so OnPointerDown can parse it back.
            itemGo.name = rewardsInfo[i * 2].ToString();
            itemGo.transform.GetChild(1).gameObject.SetActive(i == currentPointIndex);
            mask[i] = itemGo.transform.GetChild(1).gameObject;
            SetRewardInfo(itemGo, rewardsInfo[i * 2], rewardsInfo[i * 2 + 1]);
        }
        limitcount = result[0];
        SetInfo(result[0]);
        // The canvas becomes visible only after the data has been applied.
        canvas.alpha = 1;
    }

    public void SetRewardInfo(GameObject itemGo,int itemid, int _count)
    {
        Sprite sp = null;
        int quality = 0;
        // Item templates are checked first, and equipment only when no item matches. If neither
        // matches, the icon is set to null and quality stays 0.
        GameItemTemplate item = ItemTemplateManager.GetGameItemTemplate(itemid);
        if (item == null)
        {
            GameEquipTemplate equip = GameEquipTemplateManager.GetGameEquipTemplate(itemid);
            if (equip != null)
            {
                sp = ResourcesManager.LoadIconSprite(equip.icon);
                quality = equip.quality;
            }
        }
        else
        {
            sp = ResourcesManager.LoadIconSprite(item.icon);
            quality = item.quality;
        }
        itemGo.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = sp;
        Transform quality_item = itemGo.transform.GetChild(0).GetChild(1);
        SetQuality(quality_item, quality);
        itemGo.transform.GetChild(0).GetChild(2).GetChild(0).GetComponent<Text>().text = _count.ToString();
    }

    /// <summary>
    /// Both labels get the same text, 30 minus the spins left over 30; with 5 left both read
    /// "25/30". Only one label is shown: spinsLeftText while spins remain, noSpinsText at zero or below.
    /// </summary>
    public void SetInfo(int _count)
    {
        Text spinsLeftText = infoPanel.transform.GetChild(1).GetComponent<Text>();
        spinsLeftText.text = ( 30 - _count) + "/" + 30;
        Text noSpinsText = infoPanel.transform.GetChild(2).GetComponent<Text>();
        noSpinsText.text = (30 - _count) + "/" + 30;



        bool hasSpinsLeft = _count > 0;
        spinsLeftText.gameObject.SetActive(hasSpinsLeft);
        noSpinsText.gameObject.SetActive(!hasSpinsLeft);
    }

    public void ClickClose()
    {
        if (isrunning) return;
        UIManager.Instance.CloseUI(UINAME);
    }

    public void ClickVideo()
    {
        // Taps during a spin, or while the result request is pending, are ignored.
        if (isrunning) return;
        if (limitcount <= 0)
        {
            UIManager.Instance.ShowRemind(TextConstant.wheelwarning);
            return;
        }
        GameMain.Instance.ShowAds(null, 1100);
    }

    public void StartPlay()
    {
        NetworkManager.Get(string.Format(GlobalSetting.Url_GetWheelResult, NetworkManager.uuid), GetReward);
        // Setting the flag here locks the close and video buttons while the reply is outstanding.
        isrunning = true;
    }
    public void GetReward(UnityEngine.Networking.UnityWebRequest urw)
    {
        string result = urw.downloadHandler.text;
        // A "99" reply releases the lock and shows the warning without spinning.
        if (result.Equals("99"))
        {
            isrunning = false;
            UIManager.Instance.ShowRemind(TextConstant.wheelwarning);
            return;
        }
        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>result = " + result + " currentPointIndex=" + currentPointIndex);
        rewardResultIndex = int.Parse(result);
        PlayAnimation();
        // The previous spin's slowdown left the delay raised, so it is reset before stepping
        // starts.
        timedelayconst = 0.051f;
        // Number of slowing steps. With currentPointIndex 2 and result 5 it is 11; with indexes
        // from 0 to 7 it ranges from 1 to 15.
        pointroundoffset = 8 + rewardResultIndex - currentPointIndex;
        pointround = 32;
        runpoint = true;
    }
    private int rewardResultIndex;


    bool runpoint = false;
    int pointroundoffset;
    int pointround = 32;
    float timedelay;
    float timedelayconst = 0.051f;
    /// <summary>
    /// Once more than timedelayconst seconds have built up, the highlight moves one slot and wraps
    /// at mask.Length. For 32 steps the pace stays the same. After that, each step uses up one
    /// pointroundoffset and adds 0.05 s to the delay, or 0.5 s on the step that leaves one, which
    /// gives a long pause near the end. When the offset is 0, the next step ends the spin.
    /// </summary>
    private void Update()
    {
        if (runpoint)
        {
            timedelay += Time.deltaTime;
            if(timedelay > timedelayconst)
            {
                timedelay = 0; 
                currentPointIndex = (currentPointIndex + 1) % mask.Length;
                for (int i = 0; i < mask.Length; i++)
                    mask[i].SetActive(i == currentPointIndex);
                if (pointround > 0)
                {
                    pointround--;
                }
                else
                {
                    if (pointroundoffset > 0)
                    {
                        pointroundoffset--;
                        if(pointroundoffset == 1)
                        {
                            timedelayconst += 0.5f;
                        }
                        else
                        {
                            timedelayconst += 0.05f;
                        }
                    }
                    else
                    {
                        // The final highlight is set directly from rewardResultIndex rather than
                        // from where the stepping stopped.
                        for (int i = 0; i < rewardsInfo.Length / 2; i++)
                        {
                            GameObject itemGo = rewardsPanel.transform.GetChild(i).GetChild(1).gameObject;
                            itemGo.SetActive(rewardResultIndex == i);
                        }
                        runpoint = false;
                        isrunning = false;
                        StopAnimation();
                        SendRewards();
                        currentPointIndex = rewardResultIndex;
                    }
                }
            }
        }
    }

    private void SendRewards()
    {
        // The pre-decrement makes the label show the count after this spin.
        SetInfo(--limitcount);
        int itemId = rewardsInfo[rewardResultIndex * 2];
        int itemCount = rewardsInfo[rewardResultIndex * 2 + 1];
        GameMain.player.AddBag(itemId, itemCount, true, true);
        QuestionManager.Instance.AddChoujiang(1);

    }


    private void PlayAnimation()
    {
        // A CrossFade with zero duration jumps straight to the named state.
        animator_dachilun.CrossFade(animName_da, 0);
        animator_xiaochilun.CrossFade(animName_xiao, 0);
        // The lights object is turned on before the crossfade because an Animator on an inactive
        // object does not play. StopAnimation switches to "stop" and then turns it off again.
        animator_lights.gameObject.SetActive(true);
        animator_lights.CrossFade(animName_lights, 0);
    }

    private void StopAnimation()
    {
        animator_dachilun.CrossFade("stop", 0);
        animator_xiaochilun.CrossFade("stop", 0);
        animator_lights.CrossFade("stop", 0);
        animator_lights.gameObject.SetActive(false);
    }

    private void SetHintEnabled(bool enable)
    {
        UIManager.Instance.RemindCommon.SetActive(enable);
    }

    public void OnPointerDown(GameObject go)
    {
        // Unity's bool conversion is false for an unassigned or destroyed object, so nothing is
        // shown in those cases.
        if (equipIntroduce)
        {
            // Relies on the id that InitRewardsPanel wrote into the slot name; any other name
            // makes int.Parse throw.
            int id = int.Parse(go.name);
            ShowEquipIntroduce(id);
            SetHintEnabled(true);
        }
    }

    public void OnPointerUp(GameObject go)
    {
        SetHintEnabled(false);
    }

    private void ShowEquipIntroduce(int equipId)
    {
        string itemName = "";
        int quality = 0;
        GameItemTemplate item = ItemTemplateManager.GetGameItemTemplate(equipId);
        if (item == null)
        {
            GameEquipTemplate equip = GameEquipTemplateManager.GetGameEquipTemplate(equipId);
            if (equip != null)
            {
                // The name is formatted with the QualityColor entry for its quality. The lookup
                // order matches SetRewardInfo, so an unknown id gives an empty name with quality
                // 0.
                itemName = string.Format(GameConfig.QualityColor[equip.quality], equip.GetName());
                quality = equip.quality;
            }
        }
        else
        {
            itemName = string.Format(GameConfig.QualityColor[item.quality], item.name);
            quality = item.quality;
        }

        // The remind is centred on the screen.
        UIManager.Instance.ShowCommonRemind(itemName, quality, "", "", new Vector3(Screen.width / 2, Screen.height / 2));
    }
}
