// Stand-in for Unity's UnityEngine.UI: the Button that the menu switches on and off.
namespace UnityEngine.UI;

public class Button : Behaviour { }
