/*
 * One equip slot in the tower selection screen. Put fills it with a tower, saves the selection and
 * scales the icon and cost in. Clicking a filled slot removes its tower, then shrinks the icon.
 * When the shrink ends, it hides the icon, lays out the slot grid again and clears the light on
 * the matching tower card.
 */
using UnityEngine;
using Spine.Unity;
using Rooster;
using DG.Tweening;

public class SelectionItem : MonoBehaviour
{
    public UISprite iconSprite;
    public UILabel txtCost;
    public TowerAI towerAI { get; set; }
    public bool HasPut { get; set; }

    void OnClick()
    {
        SoundManager.Instance.PlaySound(EncryptManager.decode("ITs+DFsZFQEGHA=="));

        // When exactly one slot is filled the click does nothing, so at least one tower stays
        // equipped.
        if (SelectionManager.Instance.CantRemove())
        {
            return;
        }
        if (iconSprite.gameObject.activeSelf && HasPut)
        {
            HasPut = false;
            GameSharedPref.RemoveTowerSelection(towerAI.towerAnim);
            txtCost.gameObject.SetActive(false);
            iconSprite.transform.DOScale(0f, 0.4f).SetEase(Ease.OutCirc).OnComplete(() =>
            {
                gameObject.name = "z";
                SelectionManager.Instance.ResetPositionPutTower();
                iconSprite.gameObject.SetActive(false);
                TowerSelectionItem towerSelectionItem = SelectionManager.Instance.GetTowerSelectionItem(towerAI.towerAnim);
                towerSelectionItem.ResetLightSelect();
            });
        }
    }

    public void Put(TowerAI towerAI)
    {
        txtCost.gameObject.SetActive(true);
        iconSprite.gameObject.SetActive(true);

        this.towerAI = towerAI;
        HasPut = true;
        iconSprite.spriteName = towerAI.towerAnim;
        GameSharedPref.SetTowerSelection(towerAI.towerAnim);

        gameObject.name = towerAI.iconImage.ToString();

        // Scales start at zero, so each Put replays the 0.4 second grow from nothing.
        iconSprite.transform.localScale = Vector3.zero;
        iconSprite.transform.DOScale(1f, 0.4f).SetEase(Ease.OutCirc);
        txtCost.transform.localScale = Vector3.zero;
        txtCost.transform.DOScale(1f, 0.4f).SetEase(Ease.OutCirc);
        SelectionManager.Instance.ResetPositionPutTower();
        txtCost.text = towerAI.cost + "$";
    }
}
