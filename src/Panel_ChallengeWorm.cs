using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The beast panel of the nimbus window: the worm, how many of its stages are slain and the next
/// one; BtnDetail opens the window's bonus list.
/// </summary>
public class Panel_ChallengeWorm : MonoBehaviour
{
    private Text mTextWormName;
    private Text mTextProgress;
    private Text mTextNext;
    private Button mBtnDetail;

    public void Init(Window_Nimbus win)
    {
        if (mTextWormName == null)
        {
            UIViewBase view = UIExtend.CheckAddComponent<UIViewBase>(gameObject);
            mTextWormName = view.GetCommon<Text>("TextWormName");
            mTextProgress = view.GetCommon<Text>("TextProgress");
            mTextNext = view.GetCommon<Text>("TextNext");
            mBtnDetail = view.GetCommon<Button>("BtnDetail");
        }
        NimbusWorm worm = NimbusWorm.NimbusWormFetcher.GetNimbusWormByCopy(GameConstUtils.id_nimbus_worm_san_shi);
        int slain = PlayerPrefsBridge.Instance.FormatAccessor.NimbusWormIndex;
        mTextWormName.text = worm.Name;
        mTextProgress.text = string.Format("已斩{0}/{1}", slain, worm.Desc.Length);
        mTextNext.text = slain < worm.Desc.Length ? worm.Desc[slain] : "已全部斩除";
        UIExtend.SetOnAduioClick(mBtnDetail, win.OpenWormDetail);
    }
}
