/*
 * Runs a popup that shows a description text and resizes its background height to fit. Init must
 * run before either Show method, because it caches the view components and makes the mask button
 * hide the popup. ShowIntroduce looks the text up by key through LobbyDialogue, while ShowMsg uses
 * the given string. Both activate the object, set the text and resize.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Window_Introduce : MonoBehaviour
{
    /// <summary>
    /// View组件对象
    /// </summary>
    private ViewObj                      mViewObj;

    /// <summary>
    /// 偏移量
    /// </summary>
    private float                        mOffsetX = 2f;
    /// <summary>
    /// This padding is added to the text's preferred height. A text 120 units tall gives a
    /// background 179 tall.
    /// </summary>
    private float                        mOffsetY = 59f;

    public void Init()
    {
        // The components are looked up once and kept across later Init calls.
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(GetComponent<UIViewBase>());
        }

        UIExtend.SetOnClick(mViewObj.BtnMask, CloseIntroduce);
    }

    /// <summary>
    /// 关闭.
    /// </summary>
    public void CloseIntroduce()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// desc资源id
    /// </summary>
    /// <param name="strKey">描述ID.</param>
    public void ShowIntroduce(string strKey)
    {
        gameObject.SetActive(true);
        // An empty argument array passes the keyed text with no format values.
        string str = LobbyDialogue.GetDescStr(strKey, new string[0]);

        mViewObj.TextDesc.text = str;

        // The width is kept; only the height follows the new text.
        mViewObj.Bg.sizeDelta = new Vector2(mViewObj.Bg.sizeDelta.x, mViewObj.TextDesc.preferredHeight + mOffsetY);
    }

    /// <summary>
    /// 说明文本
    /// </summary>
    /// <param name="msg">描述文本</param>
    public void ShowMsg(string msg)
    {
        gameObject.SetActive(true);
        mViewObj.TextDesc.text = msg;

        mViewObj.Bg.sizeDelta = new Vector2(mViewObj.Bg.sizeDelta.x, mViewObj.TextDesc.preferredHeight + mOffsetY);
    }

    /// <summary>
    /// 储存View组件
    /// </summary>
    public class ViewObj
    {
        public Button BtnMask;
        public RectTransform Bg;               //背景图的RectTransform
        public Text TextDesc;

        public ViewObj(UIViewBase view)
        {
            BtnMask = view.GetCommon<Button>("BtnMask");
            Bg = view.GetCommon<RectTransform>("Bg");
            TextDesc = view.GetCommon<Text>("TextDesc");
        }
    }
}
