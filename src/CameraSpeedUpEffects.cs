/*
 * Plays one of two particle effects on request and hides both two seconds later. Instance is set
 * in Awake and the ParticleSystems are fetched in Start, so ShowEffect before Start fails.
 */
using UnityEngine;
using DG.Tweening;
// 相机加速效果 
public class CameraSpeedUpEffects : MonoBehaviour
{
    public static CameraSpeedUpEffects Instance;

    public GameObject psGO;
    public GameObject perfectPSGO;

    private ParticleSystem ps;
    private ParticleSystem perfectPS;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        ps = psGO.GetComponent<ParticleSystem>();
        perfectPS = perfectPSGO.GetComponent<ParticleSystem>();
    }

    public void ShowEffect(bool isPerfect)
    {
        // Cancelling any pending hide makes a repeat call restart the two-second timer.
        CancelInvoke("HideEffect");
        if (isPerfect)
        {
            perfectPSGO.SetActive(true);
            perfectPS.Play();
        }
        else
        {
            psGO.SetActive(true);
            ps.Play();
        }
        Invoke("HideEffect", 2);
    }

    void HideEffect()
    {
        ps.Stop();
        psGO.SetActive(false);

        perfectPS.Stop();
        perfectPSGO.SetActive(false);
    }
}
