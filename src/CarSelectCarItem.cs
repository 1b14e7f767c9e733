/*
 * Shows one car tile in the car list. SetData loads the car's icon and level label and marks the
 * car locked when its id is above the player's highest unlocked car. The panel calls RefreshData
 * to recompute the lock state and SetSelect to enlarge the centred tile.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CarSelectCarItem : MonoBehaviour
{
    public int carId = 1;

    public Image carImg;
    public TextMeshProUGUI lvTxt;
    public GameObject lockGO;
    public Transform contentTransform;

    private bool isLock = false;
    public bool isSelect = false;

    public void SetData(int id)
    {
        carId = id;
        string icon = CarData.Instance.GetIcon(id);

        carImg.sprite = AtlasManager.Instance.GetSprite(AtlasType.CarAtlas, icon);
        carImg.SetNativeSize();
        lvTxt.text = "lv" + carId;

        PlayerInfoParam pip = PlayerData.Instance.GetPlayerInfo();
        // For example, with maxCarId 4 the cars with ids 5 and up are locked.
        bool isLock = carId > pip.maxCarId;

        SetLock(isLock);
    }

    private void SetLock(bool isLock)
    {
        this.isLock = isLock;
        lockGO.SetActive(isLock);
        // A locked car is drawn as a black silhouette under the lock overlay.
        carImg.color = isLock ? Color.black : Color.white;
    }

    public void RefreshData()
    {
        // The lock state is read again from PlayerData, so newly unlocked cars update without
        // being rebuilt.
        SetData(carId);
    }

    public void SetSelect(bool isSelect)
    {
        this.isSelect = isSelect;
        if(isSelect == true)
        {
            contentTransform.localScale = Vector3.one;
        }
        else
        {
            // Tiles that are not selected shrink to 70% so the centred car stands out.
            contentTransform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        }
    }
}
