// Stand-in for the outline effect's component: it draws nothing.
public class Outline : UnityEngine.MonoBehaviour { }
