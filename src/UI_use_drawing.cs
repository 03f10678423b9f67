/*
 * Shows a blueprint item's detail panel with a scrolling source list, material slots, and a hint
 * popup that appears while a material slot is held. Start wires the sell and close buttons, hides
 * the hint, then calls Init, which fills the source list and renames each material slot to its
 * array index. OnPointerDown and OnPointerUp rely on those names to show the hint above the
 * pressed slot and hide it again. ClickOK and ClickClose both close the panel through UIManager
 * using UINAME.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_use_drawing : UIBase
{
    public const string UINAME = "UI_use_drawing";
    /// <summary>
    /// Set by the first instance to run Awake; later instances leave it unchanged.
    /// </summary>
    public static UI_use_drawing Instance;

    /// <summary>
    /// 物品图标
    /// </summary>
    public GameObject GoItem;

    /// <summary>
    /// 物品的名称
    /// </summary>
    public Text TxtItemName;

    /// <summary>
    /// 类型
    /// </summary>
    public Text TxtItemType;

    /// <summary>
    /// 类别
    /// </summary>
    public Text TxtItemClazz;

    /// <summary>
    /// 本地属性描述
    /// </summary>
    public Text TxtPropertiesNormal;

    /// <summary>
    /// 远程属性描述
    /// </summary>
    public Text TxtPropertiesAttach;

    /// <summary>
    /// 物品出处
    /// </summary>
    public Text TxtItemGetPath;

    /// <summary>
    /// 物品出处显示列表
    /// </summary>
    public ScrollRect scrollRect;

    /// <summary>
    /// 关闭
    /// </summary>
    public Button BtnClose;

    /// <summary>
    /// 出售
    /// </summary>
    public Button BtnSell;

    /// <summary>
    /// 制造
    /// </summary>
    public Button BtnMake;

    /// <summary>
    /// 出售价格
    /// </summary>
    public Text TxtPrice;

    /// <summary>
    /// 制造价格
    /// </summary>
    public Text TxtMakePrice;

    private string PropertyTitleNormal = "<color=#ffae00ff><size=28>基础属性:</size> </color>\n{0}";
    private string PropertyTitleAttach = "<color=#ffae00ff><size=28>附加属性:</size> </color>\n{0}";

    /// <summary>
    /// Rich-text template where {0} is the property name and {1} the value, shown as a bonus such
    /// as +15.
    /// </summary>
    private string PropertyNormal = "<size=22><color=#ffE400>{0}</color><color=#ffffff>+{1}</color></size>";

    /// <summary>
    /// Five templates that differ in name color; each shows the value as a percentage, so {1}=5
    /// renders as 5%.
    /// </summary>
    private string[] PropertyAttach =
{
        "<size=22><color=#00eaff>{0}</color><color=#ffffff>{1}%</color></size>",
    "<size=22><color=#ff3115>{0}</color><color=#ffffff>{1}%</color></size>",
    "<size=22><color=#ffde00>{0}</color><color=#ffffff>{1}%</color></size>",
    "<size=22><color=#3cff00>{0}</color><color=#ffffff>{1}%</color></size>",
    "<size=22><color=#fc00ff>{0}</color><color=#ffffff>{1}%</color></size>"};

    /// <summary>
    /// 图纸材料展示
    /// </summary>
    public GameObject[] metrials;

    public GameObject GoHint;


    void Awake()
    {
        if (Instance == null)
            Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // The sell button is bound to ClickOK, which only closes the panel.
        SetButton(BtnSell, ClickOK);
        SetButton(BtnClose, ClickClose);
        GoHint.SetActive(false);

        SetButton(btnClose_Back, ClickClose);

        Init();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init()
    {
        string equipGetPath = "道具出处1";
        // Builds placeholder text of 30 repeated lines so the scroll view has content to scroll.
        for (int i = 0; i < 30; i++)
        {
            equipGetPath += "道具出处的测试文字\n";
        }

        SetScrollViewText(scrollRect, TxtItemGetPath, string.Format(TextConstant.GetPathTitleWithColor, equipGetPath));

        for (int i = 0; i < metrials.Length; i++)
        {
            // Names become 0, 1, 2 and so on; OnPointerDown parses them with int.Parse, which
            // throws on any other name.
            metrials[i].gameObject.name = i.ToString();
        }

    }


    /// <summary>
    /// Writes the name into child 0 and the source text into child 2 of the hint.
    /// </summary>
    private void SetHintInfo(string name, string getpath)
    {
        SetText(GoHint.transform, 0, name);
        SetText(GoHint.transform, 2, getpath);
    }

    private void SetMetrialInfo(GameObject metrial, string num, Sprite icon)
    {
        SetText(metrial.transform, 0, 0, num);
        SetImage(metrial.transform, 0, 1, icon);
    }

    private void SetItemIcon(Sprite icon, int quality, int stars, int count)
    {
        SetImage(GoItem.transform, 1, icon);
        Transform qualityTra = GoItem.transform.GetChild(2);
        SetQuality(qualityTra, quality);
    }

    public void ClickOK()
    {
        Debug.Log("ClickOk>>>>>>>>>>>>>>>>");
        UIManager.Instance.CloseUI(UINAME);
    }

    public void ClickClose()
    {
        Debug.Log("ClickClose--------------------");
        UIManager.Instance.CloseUI(UINAME);
    }

    public void OnPointerDown(GameObject go)
    {
        if (GoHint)
        {
            int index = int.Parse(go.name);

            RectTransform rect = GoHint.GetComponent<RectTransform>();

            // Moves the hint up from the pressed object by the hint's own height, read from
            // sizeDelta, so it sits above the touch point.
            GoHint.transform.position = go.transform.position + new Vector3(0.0f, rect.sizeDelta.y, 0.0f);
            GoHint.SetActive(true);
        }
    }

    public void OnPointerUp(GameObject go)
    {
        GoHint.SetActive(false);
    }

}
