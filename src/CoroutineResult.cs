/// <summary>
/// Two outcomes a coroutine can report: success or failure.
/// </summary>
public enum CoroutineResult
{
	SUCCESS,
	FAILURE
}
