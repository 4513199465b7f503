/// <summary>
/// Empty MonoBehaviour: Start and Update do nothing, and it holds no state.
/// </summary>
public class NoticeItem : UnityEngine.MonoBehaviour
{
	private void Start()
	{
	}
	private void Update()
	{
	}
}
