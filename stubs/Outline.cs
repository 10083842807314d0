// Stand-in for the outline highlight effect: a component that is only switched on and off.
public class Outline : UnityEngine.MonoBehaviour { }
