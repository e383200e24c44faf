/// <summary>
/// The signed-in Facebook user; empty while nobody is signed in.
/// </summary>
public class FBParameters {
	public static string userId = string.Empty;
}
