/*
 * Store screen whose buttons forward to StoreHelper: two buy ruby packs by item id, one restores
 * earlier purchases, and Close returns to SongBookScreen. On enable, the canvas renders through
 * the shared game camera.
 */
using Caltevia;
using Caltevia.Utils;
using Caltevia.MagicPiano.Store;
using UnityEngine;

public class InAppPurchase : SSController
{
    public Canvas m_Canvas;
    public override void OnEnableFS()
    {
        m_Canvas.worldCamera = MagicPiano.Instance.m_camera;
    }

    public void BuyRubySmallPack()
    {
		StoreHelper.Instance.BuyCurrencyPackage("ruby_small_pack");
    }

    public void BuyRubyMediumPack()
    {
		StoreHelper.Instance.BuyCurrencyPackage("ruby_medium_pack");
    }

    public void RestoreBtnTap()
    {
        Debug.Log("restore iventory");
        StoreHelper.RestorePurchases();
    }
    
    public void Close()
    {
        SceneController.Instance.ChangeScene("SongBookScreen");
    }

}
