/*
 * Shows a speech bubble over a character. Init picks a random localized line for the talk type,
 * flips the bubble to one side and parents it under the game panel. Update then keeps the bubble
 * pinned above the character every frame. Init must run first, because it sets the cameras and the
 * target that Update checks.
 */
using UnityEngine;
using TMPro;
using Telretor.Application.Entities;

public class DialogueItem : MonoBehaviour
{
  public Transform bgImage;
  public TextMeshProUGUI talkTxt;
  private bool isRight;
  private Character target;

  private Camera m_sceneCamera;
  private Camera m_uiCamera;

  public void Init(bool isRight, TalkType talkType, Character character)
  {
    m_sceneCamera = GameObject.Find("camera.main/Camera").GetComponent<Camera>();
    m_uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
    this.isRight = isRight;
    target = character;
    var scaleX = isRight ? 1 : -1;
    bgImage.localScale = new Vector3(scaleX, 1, 1);
    talkTxt.text = GetTalkTxt(talkType);
    transform.parent = GamePanel.Instance.transform;
  }

  private void Update()
  {
    if (target != null)
    {
      World2UI();
    }
  }

  /// <summary>
  /// Random.Range with ints excludes its upper bound, so Pass draws Talk1 to Talk6, BeAttack draws
  /// Talk6 to Talk12 and Attack draws Talk12 to Talk18. Any other type stays on Talk1.
  /// </summary>
  private string GetTalkTxt(TalkType talkType)
  {
    int index = 1;
    switch (talkType)
    {
      case TalkType.Pass:
        index = Random.Range(1, 7);
        break;
      case TalkType.BeAttack:
        index = Random.Range(6, 13);
        break;
      case TalkType.Attack:
        index = Random.Range(12, 19);
        break;
      default:
        break;
    }
    return SingletonBase<LanguageData>.Instance.GetText("Talk" + index);
  }

  public void World2UI()
  {
    var poisitionScreen = m_sceneCamera.WorldToScreenPoint(target.transform.position);
    Vector2 poisitionUI;
    RectTransformUtility.ScreenPointToLocalPointInRectangle(GamePanel.Instance.transform as RectTransform, poisitionScreen, m_uiCamera, out poisitionUI);
    // The bubble sits 100 units above the character and 100 units toward the side it faces, which
    // matches the flip set in Init.
    if (isRight)
    {
      transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(poisitionUI.x + 100, poisitionUI.y + 100);
    }
    else
    {
      transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(poisitionUI.x - 100, poisitionUI.y + 100);
    }
  }

}
