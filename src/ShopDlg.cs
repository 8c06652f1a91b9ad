// The shop screen itself is outside this part; its tabs are named here for the dialogs that open it.
public class ShopDlg
{
    public enum ShopTabState
    {
        Vip,
    }
}
