/*
 * Fills and animates one row of an end-of-race ranking. SetData places the row by rank, sets the
 * name, kill count, background, crown and coin multiplier, and reports a first-place player to the
 * mission checker. RankMove plays the row's entrance: the player's row rises from below with a
 * slow-motion finish, while other rows drop into place one after another.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;
using Telretor.Application.Managers;
public class RankItem : MonoBehaviour
{
    public Image bg;
    public TextMeshProUGUI rankText;
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI killText;
    public TextMeshProUGUI coinText;
    public Text nameTxt;
    public GameObject winIcon;

    public void SetData (int rank, string name)
    {
        // Rows are 64 units apart starting at y = 18 for rank 1, so rank 3 sits at 18 - 128 =
        // -110.
        this.transform.localPosition = new Vector3(this.transform.localPosition.x, 18 - 64 * (rank - 1), 0);
        rankText.text = rank.ToString();
        // Long names are cut with an ellipsis: at the non-Chinese limit of 10, a 12-character name
        // shows its first 10 characters plus "...".
        int nameCount = BuildSetting.Instance.languageType == LanguageType.Chinese ? 5 : 10;
        nameText.text = name.Length > nameCount ? name.Substring(0, nameCount) + "..." : name;
        // Integer Random.Range excludes 5, so other rows show 1 to 4 kills; the player's row gets
        // its real count below.
        killText.text = Random.Range(1,5).ToString();
        nameTxt.text = name.Length > nameCount ? name.Substring(0, nameCount) + "..." : name;
        bool isPlayer = rank == CharactersManager.GetPlayerPosition();
        if (isPlayer)
        {
            killText.text = Progress.killCount.ToString();
        } else
        {
            coinText.transform.parent.gameObject.SetActive(false);
        }
        if (rank == 1)
        {
            bg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, "one");
            winIcon.SetActive(true);
        } else
        {
            winIcon.SetActive(false);
            bg.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, isPlayer ? "me" : "him");
        }
        bg.SetNativeSize();
        // Decided last, the coin badge shows only for ranks 1 and 2, as x2 or x1.5.
        switch (rank)
        {
            case 1:
                coinText.transform.parent.gameObject.SetActive(true);
                coinText.transform.parent.localPosition = new Vector3(355,5,0);
                coinText.text = "x2";
                break;
            case 2:
                coinText.transform.parent.gameObject.SetActive(true);
                coinText.transform.parent.localPosition = new Vector3(280,5,0);
                coinText.text = "x1.5";
                break;
            default:
                coinText.transform.parent.gameObject.SetActive(false);
                break;
        }
        if (isPlayer && rank == 1)
        {
            MonoSingletonBase<MissionCheckMgr>.Instance.CheckMission(MissionType.Rank, 1);
        }
    }

    public void RankMove(bool isPlayer, int index, float disTime)
    {
        if (isPlayer)
        {
            float posY = this.transform.localPosition.y;
            this.transform.localPosition = new Vector3(this.transform.localPosition.x, -494, 0);
            // The player's row climbs from y = -494 over (9 - index) * disTime, e.g. 0.7 s for
            // index 2 and disTime 0.1; on arrival it eases back to scale 1 and time scale returns
            // to 1.
            this.transform.DOLocalMoveY(posY, (9 - index) * disTime, false).SetEase(Ease.Linear).OnComplete(() =>
            {
                Sequence seq = DOTween.Sequence();
                if (index < 3)
                {
                    seq.AppendInterval(0.6f);
                }
                else
                {
                    seq.Append(this.transform.DOScale(1.2f, 0.2f));
                }
                seq.Append(this.transform.DOScale(1, 0.1f));
                Time.timeScale = 1f;
            });
            // For the top three, time slows to half speed 0.6 s before arrival and the row grows
            // to 1.45 on arrival.
            if (index < 3)
            {
                Sequence seq1 = DOTween.Sequence();
                seq1.AppendInterval((9 - index) * disTime - 0.6f);
                seq1.OnComplete(() =>
                {
                    Time.timeScale = 0.5f;
                });
                Sequence seq2 = DOTween.Sequence();
                seq2.AppendInterval((9 - index) * disTime);
                seq2.OnComplete(() =>
                {
                    this.transform.DOScale(1.45f, 0.1f);
                });
            }
        }
        else
        {
            // Other rows start one slot (64 units) higher and drop after a delay of (8 - index) *
            // disTime, with the rank sound timed to the start of the drop.
            float posY = this.transform.localPosition.y;
            this.transform.localPosition = new Vector3(this.transform.localPosition.x, posY + 64, 0);
            this.transform.DOLocalMoveY(posY, disTime).SetDelay((8 - index) * disTime);
            Sequence seq3 = DOTween.Sequence();
            seq3.AppendInterval((8-index) * disTime);
            seq3.OnComplete(() =>
            {
                AudioManager.Instance.PlaySound(SoundName.Rank);
            });
        }
    }
}
