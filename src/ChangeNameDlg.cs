/*
 * When Submit is clicked, checks the typed driver name and passes the trimmed text to
 * XGlobal.submitDriverName, then clears the field and hides the popup. Invalid input only shows a
 * toast.
 */
using UnityEngine;
using UnityEngine.UI;
using XUtils;

public class ChangeNameDlg : BasePopupUI
{
    public InputField inputTxt;

    public void commonClick(GameObject btn)
    {
        if (btn.name.Equals("Submit"))
        {
            string inputStr = inputTxt.text.Trim();
            if (string.IsNullOrEmpty(inputTxt.text) || !XGlobal.IsNumAndEnCh(inputTxt.text))
            {
                Facade.Instance.Toast("Invalid input!");
                return;
            }
            XGlobal.submitDriverName(inputStr);
            inputTxt.text = string.Empty;
            hide();
        }
    }
}
