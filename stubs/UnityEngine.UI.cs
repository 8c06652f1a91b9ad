// Stand-in for Unity's UI (UnityEngine.UI): the widgets hold their state; nothing is drawn.
namespace UnityEngine.UI;

public class Text : Behaviour
{
    public string text = "";
}

public class InputField : Behaviour
{
    public string text = "";
}

public class Button : Behaviour
{
    public bool interactable = true;
}
