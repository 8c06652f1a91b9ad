/*
 * Handles the redeem-code popup's buttons. One opens the fan page link in the browser. One checks
 * the typed code and passes it to XGlobal.getCDKeyReward. The last sends the message that hides
 * the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using XUtils;

public class CDKeyDlg : BasePopupUI
{
    public InputField inputTxt;

    public void commonClick(GameObject btn)
    {
        switch (btn.name)
        {
            case "FaceBook":
                {
                    Application.OpenURL("https://fanpage.example/racing-game/");

                    break;
                }
            case "Confirm":
                {

                    // Empty input, or input that XGlobal.IsNumAndEnCh rejects, stops here with a
                    // toast, so no reward request is made.
                    if (string.IsNullOrEmpty(inputTxt.text) || !XGlobal.IsNumAndEnCh(inputTxt.text))
                    {
                        Facade.Instance.Toast("Invalid input!");
                        return;
                    }
                    // The button is locked for a delay of 1 to block repeat submits. The null
                    // check in the callback covers the button being destroyed before the delay
                    // ends.
                    btn.GetComponent<Button>().interactable = false;
                    DelayInvoke.delayDo(() =>
                    {
                        if (btn != null)
                        {
                            btn.GetComponent<Button>().interactable = true;
                        }
                    }, 1);
                    XGlobal.getCDKeyReward(inputTxt.text);
                    break;
                }
            case "Btn-Close":
                {
                    MsgFacade.sendMsg(MsgFacade.MsgType.HideCDKeyDlg);

                    break;
                }
        }
    }
}
