/*
 * Shows a one-time rate prompt and keeps it placed for the current screen orientation. The rate
 * button records the RateUs preference and opens the store page, which stops GenerateUI from
 * showing the prompt again. The dismiss button only destroys the prompt, so a later GenerateUI
 * call shows it anew.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateUsController
{
    private ScreenController screenController;
    private GameObject panelBase;

    public RateUsController(ScreenController screenController)
    {
        this.screenController = screenController;
    }

    public void GenerateUI()
    {
        if (PlayerPrefs.HasKey("RateUs")) return;

        GameObject RateUs = ViewController.GetPrefab("Prefab/UI/UI Rate Us");
        RateUs.GetComponent<Canvas>().worldCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        panelBase = RateUs.transform.GetChild(0).gameObject;

        panelBase.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(() => {
            PlayerPrefs.SetInt("RateUs", 1);
            Application.OpenURL("http://play.google.com/store/apps/details?id=com.example.cardgame");
            panelBase = null;
            MonoBehaviour.Destroy(RateUs);
        });

        panelBase.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(() => {
            panelBase = null;
            MonoBehaviour.Destroy(RateUs);
        });

        UpdatePosition(screenController.currentOrientation);
        screenController.ChangedOrientation += (o, e) => {
            // The handler stays subscribed after the prompt is destroyed. Clearing panelBase on
            // either button keeps it from touching the destroyed panel.
            if (panelBase == null) return;
            UpdatePosition(e.screenOrientation);
        };
    }

    private void UpdatePosition(ScreenOrientation screenOrientation)
	{
        // Portrait puts the panel 570 units below centre, LandscapeLeft puts it 620 to the right,
        // and any other orientation centres it.
        switch (screenOrientation)
        {
            case ScreenOrientation.Portrait:
                panelBase.transform.localPosition = new Vector3(0f, -570f, 0f);
                break;
            case ScreenOrientation.LandscapeLeft:
                panelBase.transform.localPosition = new Vector3(620f, 0f, 0f);
                break;
            default:
                panelBase.transform.localPosition = new Vector3(0f, 0f, 0f);
                break;
        }
	}
}
