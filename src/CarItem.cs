/*
 * Shows one car sprite, sized natively from its atlas icon, and animates short sideways bumps.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CarItem : MonoBehaviour
{
    public Image carImage;

    public void Init(SeatParam seatParam)
    {
        carImage.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.CarAtlas,
            SingletonBase<CarData>.Instance.GetIcon(seatParam.carId));
        
        carImage.SetNativeSize();
    }
    
    public void SetPosition(Vector2 pos)
    {
        transform.localPosition = pos;
    }

    public void MoveLeft(Vector2 pos)
    {
        transform.localPosition = pos;
        // Jolts 150 units outward over 0.15 s; the second tween waits that 0.15 s and then returns
        // to pos, so the two play in sequence.
        transform.DOLocalMoveX(pos.x - 150, 0.15f);
        transform.DOLocalMoveX(pos.x,0.15f).SetDelay(0.15f);
    }
    public void MoveRight(Vector2 pos)
    {
        transform.localPosition = pos;
        transform.DOLocalMoveX(pos.x + 150, 0.15f);
        transform.DOLocalMoveX(pos.x,0.15f).SetDelay(0.15f);
    }
    
    
}
