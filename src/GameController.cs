/// <summary>
/// Holds the scene's controllers, reached through Singleton&lt;GameController&gt;.Instance.
/// </summary>
public class GameController {

	public SceneController ref_sceneController;
	public Traffic_Handler ref_traffic;
}
