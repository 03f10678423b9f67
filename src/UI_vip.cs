/*
 * Shows the VIP privileges page: Start fills every label from TextConstant and wires the buy and
 * close buttons, and buying is handed to VipPunchManager.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// VIP特权界面
/// </summary>
public class UI_vip : UIBase
{
    public const string UINAME = "UI_vip";

    public static UI_vip Instance;

    //标题
    public Text txtTitle;
    //跳过进图表现次数-title
    public Text txtSkipTitle;
    //跳过进图表现次数-跳过
    public Text txtSkipTime;
    //今日跳过表现-内容
    public Text txtvipContent0;
    //挂机奖励-内容
    public Text txtvipContent1;
    //购买体力次数-内容
    public Text txtvipContent2;
    //调查费用-内容
    public Text txtvipContent3;
    //观看广告可跳过一次进图表演
    public Text txtWatchAdsHint;

    //开通钻石商店-title
    public Text txtDiamondTitle;
    //立即开通-开通
    public Text txtDiamondTime;
    //开通后可免费刷新钻石商店物品
    public Text txtDiamondHint;

    //商品名称
    public Text txtBtnbuyName;
    //购买按钮
    public Button btnBuy;

    void Awake()
    {
        // Keeps the first instance that runs Awake as the shared Instance.
        if (Instance == null)
            Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        btnBuy.onClick.AddListener(ClickBuy);
        txtTitle.text = TextConstant.vip_title;
        txtSkipTitle.text = TextConstant.vip_skipadstitle;
        txtSkipTime.text = TextConstant.vip_skiptime;
        txtvipContent0.text = TextConstant.vip_content0;
        txtvipContent1.text = TextConstant.vip_content1;
        txtvipContent2.text = TextConstant.vip_content2;
        txtvipContent3.text = TextConstant.vip_content3;
        txtWatchAdsHint.text = TextConstant.vip_skipwatchadshint;
        // The diamond-shop duration label reuses the same skip-time text as the skip section.
        txtDiamondTime.text = TextConstant.vip_skiptime;
        // Appends a fixed amount, giving the localized diamond word followed by x100.
        txtDiamondTitle.text = TextConstant.common_hint_diamond + "x" + 100;
        txtDiamondHint.text = TextConstant.vip_diamondhint;
        btnClose_Back.onClick.AddListener(Close);
    }

    public void Close()
    {
        UIManager.Instance.CloseUI(UINAME);
    }

    //VIP购买按钮
    public void ClickBuy()
    {
        // Only forwards the tap; any purchase flow and result handling belong to VipPunchManager.
        VipPunchManager.Instance.Buy();
    }
}
