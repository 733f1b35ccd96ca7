/*
 * Fades a full-screen image in and out over the view with DOTween, running caller callbacks at two
 * points. DoFade raises the alpha to cover the screen and runs actionOnFade while it is covered.
 * It then fades back out, switches off the fade panel held by the menu director, and runs
 * actionOnCompleted.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelFade : MonoBehaviour
{
    #region References

    public Image panel;

    #endregion

    #region Private Methods

    private void Start()
    {
        panel.color = new Color(0, 0, 0, 0);
    }

    #endregion

    #region Public Methods

    public void DoFade(float time, float delay, float unfadeDelay, Color color, System.Action actionOnFade, System.Action actionOnCompleted = null)
    {
        // Only the tint comes from the caller; the alpha is forced to zero so every fade starts
        // from fully transparent.
        color.a = 0;
        panel.color = color;
        panel.DOFade(1, time).SetDelay(delay).OnComplete(() =>
        {
            if (actionOnFade != null) actionOnFade();
            panel.DOFade(0, time).SetDelay(unfadeDelay).OnComplete(() => 
            {
                GameManager.instance.menuDirector.panelFade.gameObject.SetActive(false);
                if (actionOnCompleted != null) actionOnCompleted();
            });
        });
    }    

    public void ForceFinishFade(float time)
    {
        // Sets the panel to fully opaque black straight away.
        panel.color = new Color(0, 0, 0, 1);
        panel.DOFade(1, time);
    }

    #endregion
}
