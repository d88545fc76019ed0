/*
 * Builds the hint and undo panel from a left or right prefab, chosen by orientation, and wires its
 * show and hide buttons. StatusPanel swaps which toggle button is visible and then moves the panel
 * 395 units horizontally, either at once or through a coroutine started on the scene's Init
 * object. The animationActive flag makes slides run one after another instead of overlapping.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HelperGameController {

    public Button hintButton;
    public Button undoButton;
    public Button activeButton;
    public Button desactiveButton;
    private GameObject panelBase;
    private Init init;
    private bool animationActive;

    public HelperGameController() {
        GenerateUI();
    }

    /// <summary>
    /// This property can only be written; assigning it slides the panel with animation.
    /// </summary>
    public bool Status {
        set {
            this.StatusPanel(value);
        }
    }

    public void GenerateUI() {
        GameObject uiHelperGame = GlobalSettings.leftOrientation ? ViewController.GetPrefab("Prefab/UI/UI Helper (Hint_Undo) - Left")
                                                                : ViewController.GetPrefab("Prefab/UI/UI Helper (Hint_Undo) - Right");
                                                                
        uiHelperGame.GetComponent<Canvas>().worldCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

        init = GameObject.FindObjectOfType<Init>();
        // The panel and its buttons are found by position: children 0 to 3 must be hint, undo,
        // show and hide, in that order.
        panelBase = uiHelperGame.transform.GetChild(0).GetChild(0).gameObject;

        hintButton = panelBase.transform.GetChild(0).GetComponent<Button>();
        undoButton = panelBase.transform.GetChild(1).GetComponent<Button>();
        activeButton = panelBase.transform.GetChild(2).GetComponent<Button>();
        desactiveButton = panelBase.transform.GetChild(3).GetComponent<Button>();

        activeButton.onClick.AddListener(() => {
            this.StatusPanel(true);
        });

        desactiveButton.onClick.AddListener(() => {
            this.StatusPanel(false);
        });

        // The panel starts in the shown state, placed without animation, so its prefab position is
        // kept.
        StatusPanel(true, true);

    }

    public void StatusPanel(bool status, bool ignoreAnimation = false) {

        Vector3 panelController = panelBase.GetComponent<RectTransform>().localPosition;

        activeButton.transform.gameObject.SetActive(!status);
        desactiveButton.transform.gameObject.SetActive(status);

        // The jump is relative to the current position: hiding shifts the panel by 395 units, for
        // example from x 0 to -395 with left orientation, while showing adds 0.
        if (ignoreAnimation) {

            if (GlobalSettings.leftOrientation) {
                panelController.x += status ? 0 : -395;
            } else {
                panelController.x += status ? 0 : 395;
            }

            panelBase.GetComponent<RectTransform>().localPosition = panelController;

        } else {

            // This class is not a MonoBehaviour, so the coroutine is run by the Init component.
            init.StartCoroutine(this.Animation(status));

        }

    }

    private IEnumerator Animation(bool status) {

        // A toggle while a slide is still running waits for that slide to end, so the panel ends
        // where the buttons, already switched, say.
        while (animationActive) {
            yield return null;
        }

        if (!animationActive) {

            animationActive = true;

            // Steps of 30 cover 395 in fourteen moves: thirteen full steps reach 390, and at i =
            // 390 the last step is 395 - 390 = 5.
            float value = 395; //Valor completo animation.
            float increment = 30; // Paso animation.
            float assigned = 0; // Movimiento del animation.

            for (float i = 0; i < value; i += increment) {

                // Each step waits about 0.01 seconds, so the slide's length also depends on the
                // frame rate.
                yield return new WaitForSeconds(0.01f);

                if (i + increment >= value) {

                    assigned = value - i;

                } else {

                    assigned = increment;

                }

                // With right orientation, showing moves the panel left and hiding moves it right;
                // with left orientation the directions are reversed.
                if (!GlobalSettings.leftOrientation) {
                    (panelBase.transform as RectTransform).localPosition += new Vector3(status ? -assigned : assigned, 0);
                } else {
                    (panelBase.transform as RectTransform).localPosition += new Vector3(status ? assigned : -assigned, 0);
                }

            }

            animationActive = false;

        }

    }

}
