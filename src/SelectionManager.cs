/*
 * Builds the tower selection screen. Start shows the coin count, creates one card per configured
 * tower sorted by buy cost and fills the equip slots with the saved selection. It then hides the
 * tutorial if that is done and shows a banner ad. SelectionItem and TowerSelectionItem query its
 * slot list and card list to find free slots, equipped towers and cards by animation name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Rooster;
using System.Linq;

public class SelectionManager : MonoBehaviour
{
    #region Singleton: SelectionManager
    private static SelectionManager instance;
    public static SelectionManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (SelectionManager)FindObjectOfType(typeof(SelectionManager));
            }
            return instance;
        }
    }
    #endregion
    public UIGrid gridTower;
    public UIGrid gridPutTower;
    public TowerSelectionItem towerPrefap;

    public List<SelectionItem> selectionItemList;
    public List<TowerSelectionItem> towerSelectList { get; set; }
    public Transform selectParent;
    public UILabel txtMoney;
    public GameObject tutorial;
    void Start()
    {
        // The card list is only created here, so GetTowerSelectionItem and anything reading
        // towerSelectList must not run before Start.
        towerSelectList = new List<TowerSelectionItem>();
        txtMoney.text = GameSharedPref.GetCoin() + "$";
        LoadTowers();
        LoadSelectionPut();
        if (!GameSharedPref.IsTutorial())
        {
            tutorial.SetActive(false);
        }
        Rooster.AdmobManager.Instance.ShowBanner();
    }

    public void OnClickSkipTutorial()
    {
        GameSharedPref.SetTutorial();
        tutorial.SetActive(false);
    }

    public void UpdateMoney(int money)
    {
        // Callers pass a change, such as the negative buy cost from TowerSelectionItem, and the
        // label then shows the stored value read back.
        GameSharedPref.SetCoin(money);
        txtMoney.text = GameSharedPref.GetCoin() + "$";
    }

    public void LoadTowers()
    {
        var listOrders = TowerConfig.Instance.towerList.OrderBy(d => d.buyCost).ToList();
        for (int i = 0; i < listOrders.Count; i++)
        {
            TowerAI item = listOrders[i];
            GameObject prefap = NGUITools.AddChild(gridTower.gameObject, towerPrefap.gameObject);
            TowerSelectionItem selectionItem = prefap.GetComponent<TowerSelectionItem>();
            prefap.name = i + EncryptManager.decode("AB0WC1w=");
            selectionItem.towerAI = item;
            selectionItem.Init();
            towerSelectList.Add(selectionItem);
        }
        gridTower.Reposition();
    }

    public void LoadSelectionPut()
    {
        var listOrders = TowerConfig.Instance.GetListSelectionTowerAI().OrderBy(d => d.buyCost).ToList();
        for (int i = 0; i < listOrders.Count; i++)
        {
            var item = listOrders[i];
            // Each saved tower goes to the first empty slot; once every slot is filled, the
            // remaining towers are skipped.
            var itemEmpty = selectionItemList.FirstOrDefault(d => !d.HasPut);
            if (itemEmpty != null)
            {
                itemEmpty.Put(item);
            }
        }
    }

    public bool CantRemove()
    {
        // Returns true only when exactly one slot is filled; with zero, two or more it returns
        // false.
        return selectionItemList.Count(d => d.HasPut == true) == 1;
    }

    public void ResetPositionPutTower()
    {
        gridPutTower.Reposition();
    }

    public TowerSelectionItem GetTowerSelectionItem(string towerAnim)
    {
        // SingleOrDefault returns null when no card matches and throws if two cards share the
        // animation name.
        return towerSelectList.SingleOrDefault(d => d.towerAI.towerAnim == towerAnim);
    }
}
