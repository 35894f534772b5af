using Caltevia;
using Caltevia.Utils;
using UnityEngine;

public class InAppPurchase : SSController
{
    public Canvas m_Canvas;
    public override void OnEnableFS()
    {
        m_Canvas.worldCamera = MagicPiano.Instance2.m_camera;
    }

    public void BuyRubySmallPack()
    {
		
    }

    public void BuyRubyMediumPack()
    {
		
    }

    public void RestoreBtnTap()
    {
        Debug.Log("restore iventory");
       
    }
    
    public void Close()
    {
        SceneController.Instance.ChangeScene("SongBookScreen");
    }

}
