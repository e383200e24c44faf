/// <summary>
/// One level of a weapon upgrade list: value, time in seconds and gold.
/// </summary>
public class WeaponUpgrade : Upgrade<float, int, int>
{
}
