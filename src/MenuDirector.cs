/*
 * Registers itself with GameManager at Start and forwards fade requests to panelFade, activating
 * its object first so the panel can run, with both callbacks passed through unchanged.
 */
using UnityEngine;

public class MenuDirector : MonoBehaviour
{
    public PanelMenu panelMenu;
    public PanelGameover panelGameover;
    public PanelFade panelFade;

    private void Start()
    {
        GameManager.instance.menuDirector = this;
    }

    public void DoFade(float duration, float delay, float unfadeDelay, Color color, System.Action actionOnFade, System.Action actionOnCompleted = null)
    {
        panelFade.gameObject.SetActive(true);
        panelFade.DoFade(duration, delay, unfadeDelay, color, actionOnFade, actionOnCompleted);
    }
}
