/// <summary>
/// Helpers of the fruit activities, imported statically by entity rows.
/// </summary>
public static class FruitHandler
{
}
